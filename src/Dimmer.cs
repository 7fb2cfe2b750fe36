using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a mesh overlay in and out by interpolating vertex-color alpha. EnableDimm and DisableDimm
/// set isEnabled at once, stop any fade in progress and start LerpAlpha from the mesh's current
/// colors, so reversing mid-fade continues from the present alpha. The matching event is raised
/// only when a fade completes.
/// </summary>
public class Dimmer : MonoBehaviour {

    public float animationTime;

    public Color[] colorsDimm;
    public Color[] colorsTransparent;

    /// <summary>
    /// Reflects the requested state as soon as a call is made, not the end of the fade.
    /// </summary>
    public bool isEnabled;

    private bool isAnimating;
    private Mesh mesh;
    public event System.Action<Dimmer> DimmerEnabled;

    protected void OnDimmerEnabled()
    {
        if (DimmerEnabled != null)
        {
            DimmerEnabled(this);
        }
    }

    public event System.Action<Dimmer> DimmerDisabled;

    protected void OnDimmerDisabled()
    {
        if (DimmerDisabled != null)
        {
            DimmerDisabled(this);
        }
    }

    void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        mesh.colors = colorsTransparent;
        GetComponent<Renderer>().enabled = false;
        isEnabled = false;
    }

    public void EnableDimm()
    {
        GetComponent<Renderer>().enabled = true;
        isEnabled = true;
        if (isAnimating)
        {
            StopAllCoroutines();
            
        }
        isAnimating = true;
        StartCoroutine(LerpAlpha(mesh.colors, colorsDimm));
    }

    public void DisableDimm()
    {
        isEnabled = false;
        if (isAnimating)
        {
            StopAllCoroutines();
            
        }
        isAnimating = true;
        StartCoroutine(LerpAlpha(mesh.colors, colorsTransparent));
    }

    IEnumerator LerpAlpha(Color[] colorsFrom, Color[] colorsTo)
    {
        GetComponent<Renderer>().enabled = true;
        // Real time is used, so fades still advance while Time.timeScale is zero.
        var startTime = Time.realtimeSinceStartup;
        float elapsedTime = 0.0f;
        yield return new WaitForEndOfFrame();
        var colors = colorsFrom.Clone() as Color[];
        
        do
        {
            for (int i = 0; i < mesh.colors.Length; i++)
            {
                // Only alpha changes; the colors keep the RGB of colorsFrom. Example: with
                // animationTime 0.5 and 0.25 s elapsed, alpha is halfway between the two arrays.
                colors[i].a = Mathf.Lerp(colorsFrom[i].a, colorsTo[i].a,
                                 elapsedTime/animationTime);
            }
            mesh.colors = colors;
            elapsedTime = (Time.realtimeSinceStartup - startTime);
            yield return 0;
        } while (elapsedTime < animationTime);

        mesh.colors = colorsTo;
        // The renderer is hidden only when the first target alpha is zero.
        if (colorsTo[0].a == 0f)
        {
            GetComponent<Renderer>().enabled = false;
        }
        if (isEnabled)
        {
            OnDimmerEnabled();
        }
        else
        {
            OnDimmerDisabled();
        }
    }
}
