using UnityEngine;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class DeadEffect : MonoBehaviour
{
    public DeadEffect() { }

    public void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


}
