using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Holds an old and a new name pair; Start does nothing with them.
/// </summary>
public class RestoreDataStore : MonoBehaviour
{
    public string newName = "coliseum2";
    public string oldName = "coliseum";
    // Start is called before the first frame update
    public void Start()
    {
    }
}
