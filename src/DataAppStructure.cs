/*
 * Serializable app state: the carousel index, the options, and per-world progress with a scroll
 * position and per-level flags. Worlds and levels are looked up by their stored index fields
 * rather than by list position, and the lookups return null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class DataApp
{
    //This is the init value for ALWAYS
    public int indexCarrusel;

    public List<DataAppWorld> worlds;

    #region OPTIONS
    public int levelGraphic = 1;
    public bool enableMusca = true;
    public bool enableEfectos = true;
    #endregion

    public DataAppWorld GetWorld(int indexWorld)
    {
        return worlds.FirstOrDefault(world => world.indexWord == indexWorld);
    }
}

[System.Serializable]
public class DataAppWorld
{
    public int indexWord;

    public int lastIndexMap;

    public DataPos scrollPosition;

    public List<DataAppLevel> levelsTriggers;

    public DataAppWorld(int indexWord)
    {
        this.indexWord = indexWord;
        lastIndexMap = 0;
        // DataPos takes y first, so a new world starts at y = 1, x = 0.
        scrollPosition = new DataPos(1, 0);
        levelsTriggers = new List<DataAppLevel>();
    }

    public DataAppLevel GetLevelTrigger(int indexMap)
    {
        return levelsTriggers.FirstOrDefault(level => level.indexMap == indexMap);
    }

    /// <summary>
    /// Get-or-create: returns the existing entry for indexMap, otherwise adds one, so the list
    /// holds at most one entry per index when filled through here.
    /// </summary>
    public DataAppLevel AddDataAppLevel(int indexMap)
    {
        var level = GetLevelTrigger(indexMap);
        if (level == null)
        {
            level = new DataAppLevel(indexMap);
            levelsTriggers.Add(level);
        }
        return level;
    }
}

[System.Serializable]
public class DataPos
{
    public float y, x;

    public DataPos(float y, float x)
    {
        this.y = y;
        this.x = x;
    }
}

[System.Serializable]
public class DataAppLevel
{
    public int indexMap;

    public bool triggerVictory;
    public bool triggerUnloked;
    public bool triggerNewRecord;
    public bool triggerNewStar;
    public bool triggerUnlokedWorld;

    public DataAppLevel(int indexMap)
    {
        this.indexMap = indexMap;
    }
}
