// Stand-in for ex2D's exSpriteFont (a bitmap-font text component of the ex2D library). Nothing is
// drawn: the text's mesh is one quad, centred on the object, of a monospaced stand-in font whose
// characters are characterWidth wide and whose lines are lineHeight high, so the renderer's bounds
// follow the text once it is committed.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
    public const float characterWidth = 0.5f;
    public const float lineHeight = 1f;

    public string text = string.Empty;
    public Color topColor = Color.white;
    public Color botColor = Color.white;

    /// <summary>
    /// The filter that holds the text's mesh; the renderer beside it shows that mesh.
    /// </summary>
    public MeshFilter meshFilter
    {
        get
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter == null)
            {
                filter = gameObject.AddComponent<MeshFilter>();
            }
            if (GetComponent<Renderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
            if (filter.sharedMesh == null)
            {
                filter.sharedMesh = new Mesh();
            }
            return filter;
        }
    }

    /// <summary>
    /// Each instance gets its own mesh, so a copy does not share its original's text.
    /// </summary>
    void Awake()
    {
        meshFilter.sharedMesh = new Mesh();
        Commit();
    }

    /// <summary>
    /// Applies the text to this font's mesh.
    /// </summary>
    public void Commit()
    {
        ForceUpdateMesh(meshFilter.sharedMesh);
    }

    /// <summary>
    /// Builds this font's text into the given mesh.
    /// </summary>
    public void ForceUpdateMesh(Mesh mesh)
    {
        string[] lines = (text ?? string.Empty).Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.Length);
        }
        Vector3 half = new Vector3(longest * characterWidth, lines.Length * lineHeight, 0f) * 0.5f;
        mesh.vertices = new Vector3[] { -half, new Vector3(half.x, -half.y, 0f), new Vector3(-half.x, half.y, 0f), half };
        mesh.colors = new Color[] { botColor, botColor, topColor, topColor };
    }
}
