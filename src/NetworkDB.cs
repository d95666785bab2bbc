using UnityEngine;

/// <summary>
/// GetNetworkSetting returns the first entry of the given type, or null. OnValidate rewrites every
/// name from the type and port, so a port of 7777 shows as "NetPort: [7777]" and typed names are
/// overwritten.
/// </summary>
public class NetworkDB : MonoBehaviour
{
    public SettingNetwork[] setting;

    public SettingNetwork GetNetworkSetting(TypeNetworkConfig type)
    {
        foreach (var item in setting)
        {
            if (item.Type == type)
            {
                return item;
            }
        }

        return null;
    }


    void OnValidate()
    {
        foreach (var item in setting)
        {
            item.name = item.Type.ToString()+"   NetPort: ["+item.NetworkPort+"]";
        }
    }
}

[System.Serializable]
public class SettingNetwork
{
    public string name;
    public TypeNetworkConfig Type;
    public int NetworkPort;
}
