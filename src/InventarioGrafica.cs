/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class InventarioGrafica : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
