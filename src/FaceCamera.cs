/*
 * Billboard that copies the main camera's rotation every LateUpdate, also in edit mode. The camera
 * is cached and looked up again whenever it is null.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FaceCamera : MonoBehaviour
{

    Camera _camera;

    Camera Camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = Camera.main;
            }
            return _camera;
        }
    }



    void LateUpdate()
    {
        if (Camera != null)
        {
            transform.rotation = Camera.transform.rotation;
        }
    }
}
