using UnityEngine;

// The look of a part of a stage (the sea surface, the undersea, a raid's stage): the camera
// settings that it is drawn with. SetEnvirentRenderSetting puts them on _cam.
public class EnvironmentRenderSetting : MonoBehaviour
{
    public Camera _cam;
    public float _fieldOfView = 60f;
    public float _farClipPlane = 1000f;
    public CameraClearFlags _clearFlags = CameraClearFlags.Skybox;

    public void SetEnvirentRenderSetting()
    {
        if (_cam == null)
            return;
        _cam.fieldOfView = _fieldOfView;
        _cam.farClipPlane = _farClipPlane;
        _cam.clearFlags = _clearFlags;
    }
}
