/*
 * Keeps this object alive across scene loads by calling DontDestroyOnLoad in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    
    
    private GameObject localizationManager;

    void Awake() {

        DontDestroyOnLoad(this);
    }
}
