/*
 * Keeps survival-mode data in two JSON-backed stores: a list of downloaded file names, and
 * per-survival progress with rewards. DataStore2.Init loads each store with IOJson.LoadOrCreate,
 * passing a fresh instance as the default. The loaded stores sit in static fields that all callers
 * share, and Clear passes those same instances to IOJson.Delete. ListSurvivalInfo finds entries by
 * id with a linear search in Get, and CreateInfo adds an entry only when Get finds none for that
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataGame
{
    [Serializable]
    public class ListSurvivalDownloadedDB : JsonSerializable
    {
        public List<string> files = new List<string>();

        public ListSurvivalDownloadedDB()
        {
            files = new List<string>();
        }

        /// <summary>
        /// Returns a fixed name that differs between the two store classes.
        /// </summary>
        public string NameFile()
        {
            return "001";
        }
    }

    [Serializable]
    public class SurvivalDataDB : JsonSerializable
    {
        public ListSurvivalInfo listSurvivalInfo;
        public List<SurvivalReward> reward;

        public SurvivalDataDB()
        {
            reward = new List<SurvivalReward>();
            listSurvivalInfo = new ListSurvivalInfo();
        }

        public string NameFile()
        {
            return "002";
        }
    }

    [Serializable]
    public class ListSurvivalInfo
    {
        [SerializeField]
        private List<SurvivalInfo> info = new List<SurvivalInfo>();

        /// <summary>
        /// Returns true only when a new entry was added, which starts at eventReached 0. An id that
        /// already exists is left untouched and gives false.
        /// </summary>
        public bool CreateInfo(string idSurvival)
        {
            var find = Get(idSurvival);
            if (find == null)
            {
                info.Add(new SurvivalInfo()
                {
                    idSurvival = idSurvival,
                    eventReached = 0
                });

                return true;
            }

            return false;
        }

        public bool Exist(string idSurvival)
        {
            return Get(idSurvival) != null;
        }

        /// <summary>
        /// Returns -1 for an unknown id, so a missing entry can be told apart from one whose best
        /// is 0.
        /// </summary>
        public int GetEventReached(string idSurvival)
        {
            var find = Get(idSurvival);

            if (find != null)
                return find.eventReached;

            return -1;
        }

        /// <summary>
        /// Keeps only a strictly higher value. With 3 stored, passing 5 stores 5 and returns true,
        /// while passing 3 or 2 returns false. An unknown id also returns false and creates no
        /// entry.
        /// </summary>
        public bool BestEventReached(string idSurvival, int newEventReached)
        {
            var find = Get(idSurvival);

            if (find != null && find.eventReached < newEventReached)
            {
                find.eventReached = newEventReached;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses an ordinal comparison and the first match wins; returns null when no entry matches.
        /// </summary>
        public SurvivalInfo Get(string idSurvival)
        {
            foreach (var i in info)
                if (i.idSurvival.Equals(idSurvival))
                    return i;

            return null;
        }
    }

    [Serializable]
    public class SurvivalInfo
    {
        public string idSurvival;
        public int eventReached;
    }

    [Serializable]
    public class SurvivalReward
    {
        public string idSurvival;
        public int oro;
        public int diamond;
        public int honor;
    }


    [Serializable]
    public static class DataStore2
    {
        public static ListSurvivalDownloadedDB ListSurvivalDownloadedDB;
        public static SurvivalDataDB SurvivalDataDB;

        public static void Init()
        {
            ListSurvivalDownloadedDB = IOJson.LoadOrCreate<ListSurvivalDownloadedDB>(new ListSurvivalDownloadedDB());
            SurvivalDataDB = IOJson.LoadOrCreate<SurvivalDataDB>(new SurvivalDataDB());
        }

        public static void Clear()
        {
            IOJson.Delete(ListSurvivalDownloadedDB);
            IOJson.Delete(SurvivalDataDB);
        }
    }

}
