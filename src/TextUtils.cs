using System.Globalization;
using UnityEngine;

/// <summary>
/// Turns values into the text the game shows for them.
/// </summary>
public static class TextUtils
{
    /// <summary>
    /// Seconds as minutes, seconds and hundredths, e.g. 65.321 gives "1:05.32".
    /// </summary>
    public static string TimeFormater(float seconds)
    {
        int minutes = Mathf.FloorToInt(seconds / 60f);
        return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00.00}", minutes, seconds - minutes * 60f);
    }

    /// <summary>
    /// A whole number with thousands separated, e.g. 12345.6 gives "12,346".
    /// </summary>
    public static string IntFormater(float value)
    {
        return Mathf.RoundToInt(value).ToString("N0", CultureInfo.InvariantCulture);
    }
}
