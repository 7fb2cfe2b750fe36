using UnityEngine;

/// <summary>
/// How an on-screen message looks: its text colour, whether it fades in and out, and its icon.
/// </summary>
public class MessageStyle
{
    public static readonly MessageStyle Warning = new MessageStyle(new Color(1f, 0.8f, 0f), true, MessageIcon.Warning);

    public Color color;
    public bool fade;
    public MessageIcon icon;

    public MessageStyle(Color color, bool fade, MessageIcon icon)
    {
        this.color = color;
        this.fade = fade;
        this.icon = icon;
    }
}
