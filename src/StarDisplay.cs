/*
 * Drives a title label and a count label of the form "earned/total", rebuilding the count text
 * whenever either number changes. It fades the whole display by setting alpha on every child font
 * and sprite.
 */
using UnityEngine;

/// <summary>
/// Shows a title and the stars earned out of the stars there are, e.g. "EASY" and "7/12". Opacity
/// fades every font and sprite of the display.
/// </summary>
public class StarDisplay : MonoBehaviour
{
    public Label titleLabel;
    public Label starCountLabel;

    private int starCount;
    private int starMax;
    private float opacity = 1f;

    public string Title
    {
        get
        {
            return titleLabel.Text;
        }
        set
        {
            titleLabel.Text = value;
        }
    }

    public int StarCount
    {
        get
        {
            return starCount;
        }
        set
        {
            starCount = value;
            UpdateStarCountText();
        }
    }

    public int StarMax
    {
        get
        {
            return starMax;
        }
        set
        {
            starMax = value;
            UpdateStarCountText();
        }
    }

    public float Opacity
    {
        get
        {
            return opacity;
        }
        set
        {
            // Sets alpha outright rather than scaling it: 0.5 leaves every font and sprite at
            // alpha 0.5, whatever alpha it had before.
            opacity = value;
            // The true argument includes inactive children. Children added later keep their own
            // alpha until Opacity is set again.
            foreach (exSpriteFont font in GetComponentsInChildren<exSpriteFont>(true))
            {
                font.topColor.a = value;
                font.botColor.a = value;
            }
            foreach (exSprite sprite in GetComponentsInChildren<exSprite>(true))
            {
                sprite.color.a = value;
            }
        }
    }

    private void UpdateStarCountText()
    {
        starCountLabel.Text = starCount + "/" + starMax;
    }
}
