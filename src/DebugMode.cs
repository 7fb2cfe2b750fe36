/*
 * Debug controls that apply UI slider and button input to Unity quality settings and camera draw
 * distance. Shadow state, shadow range, the skidmark flag and far-clip distance are static, so
 * every instance shares them and they outlive any single instance. Handlers update these statics,
 * then push them to QualitySettings or the cameras. Update reloads the camera slider whenever the
 * car camera's far clip no longer matches the stored value.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour
{
    private static bool showSkidmarks;
    public UnityEngine.UI.Slider slider;
    public UnityEngine.UI.Slider cameraSlider;
    public Camera carCamera;
    public Camera interiorCamera;
    public Canvas debugCanvas;

    private static float cameraFarClipPlane = 200.0f;
    private static bool shadowToogle = true;
    private static int shadowRange = 50;

    bool showDebug = false;

    void OnGUI()
    {
        if (showDebug)
        {
            GUIStyle myStyle = new GUIStyle(GUI.skin.label);

            myStyle.fontSize = 20;
            myStyle.normal.textColor = new Color(1, 0, 0);

            // This changes the shared skin, so the larger font also applies to other labels drawn
            // with GUI.skin.label.
            GUI.skin.label.fontSize = 20;
            if (carCamera != null)
                GUI.Label(new Rect(10, 10, 50, 25), carCamera.farClipPlane.ToString(), myStyle);

            GUI.Label(new Rect(10, 40, 50, 25), QualitySettings.GetQualityLevel().ToString(), myStyle);
        }
    }

    public void ShadowToogle()
    {
        shadowToogle = !shadowToogle;
        ShdowChange();
    }

    public void ShdowChange()
    {
        // On is quality level 4 and off is level 5.
        if (shadowToogle)
            QualitySettings.SetQualityLevel(4);
        else
            QualitySettings.SetQualityLevel(5);

        // Changing the quality level loads that level's shadow distance, so the stored range is
        // applied again afterwards.
        ShadowRange(shadowRange);
    }

    public void UpdateSkidmark()
    {
        // VSync is turned off while the flag is on and on while it is off.
        showSkidmarks = !showSkidmarks; QualitySettings.vSyncCount = showSkidmarks ? 0 : 1;
    }

    void ShadowRange(int range)
    {
        shadowRange = range;
        QualitySettings.shadowDistance = range;
    }

    public void ShadowRangeChange()
    {
        if (slider != null)
        {
            ShadowRange(Mathf.RoundToInt(this.slider.value));
        }
    }

    public void UpdateShadowSlider()
    {
        if (slider != null)
        {
            this.slider.value = shadowRange;
            ShadowRange(shadowRange);
        }
    }

    public void SetupCameraView()
    {
        if (carCamera)
        {
            cameraFarClipPlane = carCamera.farClipPlane;
        }

        if (cameraSlider)
        {
            cameraSlider.value = cameraFarClipPlane;
        }
    }

    public void CameraVievChange()
    {
        if (cameraSlider != null)
        {
            cameraFarClipPlane = cameraSlider.value;

            if (carCamera != null)
                carCamera.farClipPlane = Mathf.RoundToInt(cameraFarClipPlane);

            if (interiorCamera != null)
                interiorCamera.farClipPlane = Mathf.RoundToInt(cameraFarClipPlane);
        }
    }

    void Start()
    {
        SetupCameraView();

        SetUpDebugCanvas();
    }

    void TesterGUIShown()
    {
        SetUpDebugCanvas();
    }

    void SetUpDebugCanvas()
    {
        if (debugCanvas != null)
            debugCanvas.gameObject.SetActive(showDebug);
    }

    void Update()
    {
        if (carCamera)
        {
            if (cameraFarClipPlane != carCamera.farClipPlane)
                SetupCameraView();
        }
    }
}
