/*
 * Each physics step eases camera_rt toward target with SmoothDamp and eases this object's X
 * rotation toward x_rotation_up or x_rotation_down, depending on rotation_up. SetPosition and
 * SetRotation place the rig directly, and moveVelocity carries SmoothDamp's velocity from one step
 * to the next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class CameraControl : MonoBehaviour
{

    public float dampTime = 0.2f;
    public int speed;

    public Transform target;

    public float x_rotation_down;

    public bool rotation_up;
    public float x_rotation_up = 45;
    public float velodicad_rotation_up = 10;

    public Transform camera_rt;
    Vector3 moveVelocity;
    

    void FixedUpdate()
    {
        if (target)
        {
            Move();
        }

        Vector3 euler = transform.eulerAngles;
        // With the defaults of 10 and a 0.02 fixed step, the factor is 0.2, so each step closes
        // about a fifth of the remaining angle gap.
        euler.x = Mathf.Lerp(euler.x, rotation_up ? x_rotation_up : x_rotation_down, Time.fixedDeltaTime * velodicad_rotation_up);
        transform.eulerAngles = euler;
    }

    void Move()
    {
        camera_rt.position = Vector3.SmoothDamp(camera_rt.position, target.position, ref moveVelocity, dampTime);
    }

    public void SetPosition(Vector3 pos)
    {
        camera_rt.position = pos;
    }
    public void SetRotation(Quaternion rot)
    {
        camera_rt.rotation = rot;
    }
}
