using System.Collections;
using UnityEngine;

/// <summary>
/// Shows one message at a time on screen in its style's colour and icon; a new message replaces the
/// one shown. The message runs on game time, so it waits while the game is paused.
/// </summary>
public class MessageDisplayManager : MonoBehaviour
{
    public static MessageDisplayManager Instance { get; private set; }

    public exSpriteFont messageFont;
    public exSprite warningIcon;

    void Awake()
    {
        Instance = this;
        Hide();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows text for displayTime seconds; a fading style fades it in before and out after, over
    /// fadeTime seconds each.
    /// </summary>
    public void DisplayMessage(string text, MessageStyle style, float fadeTime, float displayTime)
    {
        StopAllCoroutines();
        StartCoroutine(ShowMessage(text, style, style.fade ? fadeTime : 0f, displayTime));
    }

    private IEnumerator ShowMessage(string text, MessageStyle style, float fadeTime, float displayTime)
    {
        messageFont.text = text;
        messageFont.Commit();
        messageFont.gameObject.SetActive(true);
        if (warningIcon != null)
        {
            warningIcon.gameObject.SetActive(style.icon == MessageIcon.Warning);
        }

        for (float time = 0f; time < fadeTime; time += Time.deltaTime)
        {
            SetColor(style.color, time / fadeTime);
            yield return null;
        }
        SetColor(style.color, 1f);
        yield return new WaitForSeconds(displayTime);
        for (float time = 0f; time < fadeTime; time += Time.deltaTime)
        {
            SetColor(style.color, 1f - time / fadeTime);
            yield return null;
        }
        Hide();
    }

    private void SetColor(Color color, float alpha)
    {
        color.a *= alpha;
        messageFont.topColor = messageFont.botColor = color;
        if (warningIcon != null)
        {
            warningIcon.color.a = alpha;
        }
    }

    private void Hide()
    {
        messageFont.gameObject.SetActive(false);
        if (warningIcon != null)
        {
            warningIcon.gameObject.SetActive(false);
        }
    }
}
