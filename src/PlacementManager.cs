using UnityEngine;

/// <summary>
/// Lays out the screen's interface: it sits on the interface camera, places points given in its
/// own space and finds where an object stands against a screen edge.
/// </summary>
public class PlacementManager : MonoBehaviour
{
    public static PlacementManager Instance { get; private set; }

    /// <summary>
    /// The interface camera, on the manager's object.
    /// </summary>
    public Camera Cam
    {
        get
        {
            return GetComponent<Camera>();
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The world point of a point given in the manager's space.
    /// </summary>
    public Vector3 TransformPoint(Vector3 point)
    {
        return transform.TransformPoint(point);
    }

    /// <summary>
    /// The position the object must take so that its bounds touch the screen edge from inside, or
    /// lie just beyond it outside, kept margin away from it; along the edge and in depth it keeps
    /// startPosition. With localSpace, startPosition and the result are in the object's parent's
    /// space, else in world space. bounds are the object's world bounds where it stands now.
    /// </summary>
    public Vector3 GetScreenEdgePosition(ScreenEdgePosition edge, Transform target, Vector3 startPosition, Bounds bounds,
                                         Vector2 margin, bool localSpace, bool inside)
    {
        Transform parent = target.parent;
        Vector3 position = localSpace && parent != null ? parent.TransformPoint(startPosition) : startPosition;
        // The bounds' centre relative to the object, kept wherever the object goes.
        Vector3 offset = bounds.center - target.position;
        float depth = Cam.WorldToViewportPoint(position).z;
        Vector3 screenMin = Cam.ViewportToWorldPoint(new Vector3(0f, 0f, depth));
        Vector3 screenMax = Cam.ViewportToWorldPoint(new Vector3(1f, 1f, depth));
        float side = inside ? 1f : -1f;

        switch (edge)
        {
            case ScreenEdgePosition.Left:
                position.x = screenMin.x + side * (margin.x + bounds.extents.x) - offset.x;
                break;
            case ScreenEdgePosition.Right:
                position.x = screenMax.x - side * (margin.x + bounds.extents.x) - offset.x;
                break;
            case ScreenEdgePosition.Bottom:
                position.y = screenMin.y + side * (margin.y + bounds.extents.y) - offset.y;
                break;
            case ScreenEdgePosition.Top:
                position.y = screenMax.y - side * (margin.y + bounds.extents.y) - offset.y;
                break;
        }

        return localSpace && parent != null ? parent.InverseTransformPoint(position) : position;
    }
}
