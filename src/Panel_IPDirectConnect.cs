/*
 * Hides the background and content objects when the scene starts.
 */
using UnityEngine;

public class Panel_IPDirectConnect : MonoBehaviour
{
    public GameObject fondo;
    public GameObject contend;

    void Start()
    {
        fondo.gameObject.SetActive(false);
        contend.gameObject.SetActive(false);
    }

}
