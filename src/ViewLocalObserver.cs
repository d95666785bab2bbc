/*
 * Moves an observer body relative to the camera: each frame, horizontal and vertical drive the
 * CharacterController along the main camera's ground-plane axes at velocidad units per second.
 */
using UnityEngine;

public class ViewLocalObserver : MonoBehaviour
{
    private Camera _camera;
    private Camera Camera
    {
        get
        {
            // The main camera is looked up again while the cached one is null; if none exists,
            // Update does nothing.
            if (_camera == null) _camera = Camera.main;
            return _camera;
        }
    }
    public float horizontal;
    public float vertical;

    public CharacterController cc;
    public float velocidad = 1.0f;

    void Update()
    {
        if (Camera == null)
        {
            return;
        }

        var forward = Camera.transform.TransformDirection(Vector3.forward);
        // Flattening keeps a tilted camera from moving the body up or down.
        forward.y = 0.0f;
        forward = forward.normalized;

        // Right is forward turned 90 degrees about the up axis; for example, forward (0,0,1) gives
        // right (1,0,0).
        Vector3 right = new Vector3(forward.z, 0.0f, -forward.x);

        Vector3 inputC = horizontal * right + vertical * forward;
        cc.Move(inputC * velocidad * Time.deltaTime);
    }
}
