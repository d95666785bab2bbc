/*
 * Grows hero stats on the server. Each new player waits until its hero is active, takes that
 * hero's default stats from statsDB and applies them. Six core stats are then recomputed on every
 * level-up. DataStatsIncrement spreads a level-based increment over those stats in proportion to
 * the player's own starting values, so the stats a hero starts strong in grow fastest. The results
 * are clamped to fixed ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

namespace Moba
{
    public class MobaPlayerStats : MonoBehaviour
    {
        [Tooltip("Incremento de los stats al pasar de level")]
        public float statsIncrement;
        public StatsDB statsDB;
        /// <summary>
        /// Holds one entry per configured player, appended in PlayerSetting.
        /// </summary>
        public List<DataStatsIncrement> list;

        private void Start ()
        {
            if (NetworkServer.active)
            {
                GameEvent.AddEventInitGame (InitGame);
            }
        }

        private void InitGame ()
        {
            HeroContend.instance.AddEventNewObserver ((NetObserver newObserver) =>
            {
                NetObserverPlayer player = newObserver as NetObserverPlayer;
                if (player)
                {
                    StartCoroutine (PlayerSetting (player));
                }
            });
        }

        IEnumerator PlayerSetting (NetObserverPlayer player)
        {
            while (true)
            {
                if (player == null) yield break;
                if (player.IsHeroActive ()) break;

                yield return null;
            }

            NetObserverPlayer observer = player;
            StatsDB.HeroStatsSetting defaultStats = statsDB[observer.index_hero];

            // A default-valued entry means the hero index is not configured. Setup stops and no
            // level-up handler is attached.
            if (defaultStats.Equals (default (StatsDB.HeroStatsSetting)))
            {
                Debug.LogError ("HERO NO DEFINIDO");
                yield break;
            }

            // Both are clones, so the increment keeps its own copies of the starting values.
            DataStatus dsBase = defaultStats.ds.Clone ();
            DataStatus dsPlayer = observer.ds.Clone ();

            DataStatsIncrement dsi = new DataStatsIncrement ();
            dsi.Init (dsBase, dsPlayer);

            observer.UpdateDataStats (dsBase, true);

            observer.eventLevelUp += (int level) =>
            {
                LevelUp (observer, dsi, level);
            };

            list.Add (dsi);
        }

        public void LevelUp (NetObserverPlayer observer, DataStatsIncrement dsi, int newLevel)
        {
            print ("LevelUp");

            DataStatus d = observer.ds;

            // Level 1 gives increment 0, which is the base stats. With statsIncrement 12, level 3
            // spreads 24 over the six stats. Only these six fields are overwritten.
            DataStatus dds = dsi.Evaluate (statsIncrement * (newLevel - 1));
            d.hitPoint = dds.hitPoint;
            d.energyPoint = dds.energyPoint;
            d.phyAtk = dds.phyAtk;
            d.magAtk = dds.magAtk;
            d.phyDef = dds.phyDef;
            d.magDef = dds.magDef;

            observer.UpdateDataStats (d, false);
        }
    }

    [Serializable]
    public class DataStatsIncrement
    {
        public DataStatus dsBase;
        public DataStatus dsPlayer;

        public float[] diff;
        [Range (0, 1)]
        public float[] diffProportion;

        public DataStatsIncrement ()
        {
        }

        /// <summary>
        /// Each weight is 1 plus the player's stat, so a zero stat still gets a share. Player
        /// values 9,9,0,0,0,0 give weights 10,10,1,1,1,1 with sum 24, so the proportions are about
        /// 0.42 and 0.04.
        /// </summary>
        public void Init (DataStatus dsBase, DataStatus dsPlayer)
        {
            this.dsBase = dsBase;
            this.dsPlayer = dsPlayer;

            diff = new float[6];
            diffProportion = new float[6];
            diff[0] = 1 + dsPlayer.hitPoint;
            diff[1] = 1 + dsPlayer.energyPoint;

            diff[2] = 1f + dsPlayer.phyAtk;
            diff[3] = 1f + dsPlayer.magAtk;
            diff[4] = 1f + dsPlayer.phyDef;
            diff[5] = 1f + dsPlayer.magDef;

            float diffSum = diff.Sum ();
            for (int i = 0; i < diffProportion.Length; i++)
            {
                diffProportion[i] = diff[i] / diffSum;
            }
        }

        public DataStatus Evaluate (float increment)
        {
            // Always starts from dsBase, so results do not accumulate between levels.
            DataStatus ds = dsBase.Clone ();
            // The short cast truncates: 24 times 0.4167 adds 10 hit points.
            ds.hitPoint += (short) (increment * diffProportion[0]);
            ds.energyPoint += (short) (increment * diffProportion[1]);

            ds.phyAtk += increment * diffProportion[2];
            ds.magAtk += increment * diffProportion[3];
            ds.phyDef += increment * diffProportion[4];
            ds.magDef += increment * diffProportion[5];

            // Hit and energy points stay within 1 to 100, and the four attack and defence values
            // within 0 to 99.
            ds.hitPoint = (short) Mathf.Clamp (ds.hitPoint, 1, 100);
            ds.energyPoint = (short) Mathf.Clamp (ds.energyPoint, 1, 100);

            ds.phyAtk = Mathf.Clamp (ds.phyAtk, 0, 99);
            ds.magAtk = Mathf.Clamp (ds.magAtk, 0, 99);
            ds.phyDef = Mathf.Clamp (ds.phyDef, 0, 99);
            ds.magDef = Mathf.Clamp (ds.magDef, 0, 99);
            return ds;
        }
    }
}
