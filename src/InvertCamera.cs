using UnityEngine;

public class InvertCamera : MonoBehaviour {

    private Camera _camera;
    public bool invert;

    // Use this for initialization
    void Start () {
        _camera = GetComponent<Camera>();
    }

    /// <summary>
    /// Mirrors along X by scaling the projection. Calling it twice restores the view. A camera
    /// that has not run Start yet (inactive) is looked up here.
    /// </summary>
    public void Invert()
    {
        if (_camera == null)
            _camera = GetComponent<Camera>();
        if (_camera != null)
        {
            invert = !invert;
            Matrix4x4 mat = _camera.projectionMatrix;
            mat *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
            _camera.projectionMatrix = mat;
        }
    }

    /// <summary>
    /// A mirrored projection reverses triangle winding, so culling is inverted only while this
    /// camera renders and is reset afterwards.
    /// </summary>
    void OnPreRender()
    {
        if(invert && _camera != null && _camera.enabled)
            GL.invertCulling = true;
    }

    void OnPostRender()
    {
        if (!_camera.enabled)
            return;

        GL.invertCulling = false;
    }

    
}
