using UnityEngine;

/// <summary>
/// Shows the hero's outline for a moment when it is hit.
/// </summary>
public class DamageOutlineFlash : MonoBehaviour
{
    public GameObject outline;
    public float flashTime = 0.1f;

    public void StartDamageFlash()
    {
        // A new hit restarts the flash.
        CancelInvoke("EndDamageFlash");
        outline.SetActive(true);
        Invoke("EndDamageFlash", flashTime);
    }

    void EndDamageFlash()
    {
        outline.SetActive(false);
    }
}
