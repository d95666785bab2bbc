/*
 * Stores the configured worlds and finds one by id with a linear scan that returns the first match
 * or null. The named getters turn a TYPE_GAMES value into that id. GetWorldAdventure always
 * returns four slots in fixed order, with null for a world not configured, and AdventureDB matches
 * its entries to these slots by position. AllWorlds hands out the stored array itself.
 */
using UnityEngine;

public class MapDB :MonoBehaviour
{
    [SerializeField]
    private SettingWorld[] worlds;

    public bool isUpdateEditor;
    public SettingWorld GetWorldMultiplayer() { return GetWorlds((int)TYPE_GAMES.MULTIPLAYER); }
    public SettingWorld[] GetWorldAdventure() { 
        return new SettingWorld[]
        {
            GetWorlds((int)TYPE_GAMES.ADVENTURE),
            GetWorlds((int)TYPE_GAMES.ADVENTURE2),
            GetWorlds((int)TYPE_GAMES.ADVENTURE3),
            GetWorlds((int)TYPE_GAMES.ADVENTURE4)
        }; 
    }
    public SettingWorld GetWorldSurvival() { return GetWorlds((int)TYPE_GAMES.SURVIVAL); }

    public SettingWorld GetWorlds(int idWorlds)
    {
        foreach (var item in worlds)
        {
            if (item.id == idWorlds)
                return item;
        }

        return null;
    }

    public SettingWorld[] AllWorlds
    {
        get { return worlds; }
    }
}

[System.Serializable]
public class SettingWorld
{
    public int id;
    public string Name = string.Empty;
    public SettingMap[] maps;
}

[System.Serializable]
public class SettingMap
{
    public Object scene;
    public string nameScene;
    public string Name = "name_map";
    public Sprite img_map;
    public SettingMode[] mode;
}

[System.Serializable]
public class SettingMode
{
    public TypeGameMode mode_game = TypeGameMode.None;
    /// <summary>
    /// A new mode starts with one client entry of None and one empty victory slot.
    /// </summary>
    public NumberClient[] mode_client = new NumberClient[] { NumberClient.None };
    public SettingVictory[] victory = new SettingVictory[1];
}

[System.Serializable]
public class SettingVictory
{
    public ModeVictory mode_victory = ModeVictory.None;
    public int[] data = new int[1];

    [TextArea(1, 50)]
    public string description;
}
