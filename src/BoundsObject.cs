using UnityEngine;

/// <summary>
/// Gives the world bounds of an object drawn by its renderers and those of its children.
/// </summary>
public class BoundsObject : MonoBehaviour
{
    /// <summary>
    /// With no renderer, an empty box at the object's position.
    /// </summary>
    public Bounds Bounds
    {
        get
        {
            Bounds bounds = new Bounds(transform.position, Vector3.zero);
            bool first = true;
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                if (first)
                {
                    bounds = renderer.bounds;
                    first = false;
                }
                else
                {
                    bounds.Encapsulate(renderer.bounds);
                }
            }
            return bounds;
        }
    }
}
