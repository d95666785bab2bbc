/*
 * Trigger volume that sets the CameraControl's rotation_up while it overlaps any collider. It
 * keeps a list of overlaps so the flag clears only when the last one leaves. InfoDetectRay only
 * holds a distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoDetectRay
{
    public float distancia;

}

[ExecuteInEditMode]

public class CameraDetectWall : MonoBehaviour
{
    public CameraControl camera_controller;

    public List<Collider> colliders_collision;

    private void OnTriggerEnter(Collider other)
    {
        camera_controller.rotation_up = true;
        colliders_collision.Add(other);
    }

    private void OnTriggerExit(Collider other)
    {
        colliders_collision.Remove(other);

        if (colliders_collision.Count == 0)
        {
            camera_controller.rotation_up = false;
        }
    }

}
