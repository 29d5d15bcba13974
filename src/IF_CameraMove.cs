using UnityEngine;

// What moves a camera to one of a character's camera places.
public interface IF_CameraMove
{
    void SetCameraPosition(Camera _camera, CharacterAddInfoController.eCAMERATRANS trans, float smooth);
}
