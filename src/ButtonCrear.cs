/*
 * Disables the create button every frame while a network server runs.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ButtonCrear : MonoBehaviour
{
    public Button b_create;
    private void LateUpdate()
    {
        b_create.interactable = !NetworkServer.active;
    }
}
