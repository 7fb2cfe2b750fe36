using UnityEngine;

/// <summary>
/// A line of text on screen, shown by the sprite font on the same object unless another is set.
/// </summary>
public class Label : MonoBehaviour
{
    public exSpriteFont spriteFont;

    public string Text
    {
        get
        {
            return spriteFont.text;
        }
        set
        {
            spriteFont.text = value;
            spriteFont.Commit();
        }
    }

    void Awake()
    {
        if (spriteFont == null)
        {
            spriteFont = GetComponent<exSpriteFont>();
        }
    }
}
