/*
 * Applies server-side experience rules for heroes. Once the game starts, every new observer
 * registered with HeroContend is hooked, so player deaths and AI deaths pay experience to living
 * heroes of other teams. Each death gives the full exposed amount to the killer. The same amount
 * is then split evenly among enemies near the corpse, so a nearby killer is paid twice. Player
 * bounties are multiplied by the dead player's level. The static FunctionExperience turns
 * accumulated experience into levels, using the static MaxLevel and ExpIncrement that Awake copies
 * from the inspector fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// only server
/// </summary>
namespace Moba
{
    public class MobaPlayerExperience : MonoBehaviour
    {
        [Tooltip("Maximo level al que puede llegar un heroe")]
        [Header("Maximo level de los heroes")]
        public int maxLevel = 10;
        /// <summary>
        /// The code compares squared distance with this value directly, so the default 20 admits
        /// heroes closer than about 4.47 units.
        /// </summary>
        [Tooltip("Distancia a la que un heroe adquiere la experiencia de la muerte de un enemigo")]
        [Header("Distancia para adquirir la experiencia")]
        public float expDistance = 20f;
        /// <summary>
        /// Set in Start on the server only. The death handlers that use it are hooked only on the
        /// server too.
        /// </summary>
        private HeroContend heroContend;

        void Start ()
        {
            //Esto solamente se implementara en el server
            if (NetworkServer.active)
            {
                heroContend = HeroContend.instance;
                GameEvent.AddEventInitGame (InitGame);
            }
        }

        private void InitGame ()
        {
            HeroContend.instance.AddEventNewObserver (SetEventTo);
        }

        private void CreepOnDead (DataHeroDead data, NetObserverIA iaDead)
        {
            //Experiencia que expone la IA
            ObserverExperienceExpose observerExperience = iaDead.GetComponent<ObserverExperienceExpose> ();
            // Units without an ObserverExperienceExpose give no experience at all, not even to the
            // killer.
            if (observerExperience == null) return;

            List<NetObserverPlayer> list_Observer = new List<NetObserverPlayer> ();
            // Candidates are living heroes on a team other than the dead unit's. The p check also
            // drops destroyed entries.
            List<NetObserverPlayer> list_HeroEnemyActive = heroContend.ObserversPlayer ().FindAll (p => p && p.characterTeam != iaDead.characterTeam && !p.IsDead ());

            //darle al killer la experiencia
            foreach (NetObserverPlayer player in list_HeroEnemyActive)
            {
                // The killer bonus only goes to a living enemy hero. If the killer is dead, on the
                // same team or not a player, nobody gets it here.
                if (player.netId.Value.Equals (data.netId_killer))
                {
                    player.Networkexperience = player.experience + (uint) observerExperience.experienceExpose;
                    break;
                }
            }

            //lista de heroes activos y quequedan a una distancia dada
            foreach (NetObserverPlayer player in list_HeroEnemyActive)
            {
                if ((iaDead.transform.position - player.transform.position).sqrMagnitude < expDistance)
                {
                    list_Observer.Add (player);
                }
            }

            if (list_Observer.Count == 0) return;

            // Integer division drops the remainder: 100 experience over 3 nearby heroes gives 33
            // each.
            int experiencePartition = observerExperience.experienceExpose / list_Observer.Count;
            foreach (NetObserverPlayer player in list_Observer)
            {
                player.Networkexperience = player.experience + (uint) experiencePartition;
            }
        }

        private void PlayerOnDead (DataHeroDead data, NetObserverPlayer playerDead)
        {
            ObserverExperienceExpose observerExperience = playerDead.GetComponent<ObserverExperienceExpose> ();
            if (observerExperience == null) return;

            List<NetObserverPlayer> list_Observer = new List<NetObserverPlayer> ();
            List<NetObserverPlayer> list_HeroEnemyActive = heroContend.ObserversPlayer ().FindAll (p => p && p.characterTeam != playerDead.characterTeam && !p.IsDead ());

            //darle al killer la experiencia
            foreach (NetObserverPlayer player in list_HeroEnemyActive)
            {
                if (player.netId.Value.Equals (data.netId_killer))
                {
                    // The bounty scales with the victim's level: 50 exposed at level 3 pays the
                    // killer 150.
                    player.Networkexperience = player.experience + (uint) (observerExperience.experienceExpose * playerDead.level);
                    break;
                }
            }

            //lista de heroes activos y quequedan a una distancia dada
            foreach (NetObserverPlayer player in list_HeroEnemyActive)
            {
                if ((playerDead.transform.position - player.transform.position).sqrMagnitude < expDistance)
                {
                    list_Observer.Add (player);
                }
            }

            if (list_Observer.Count == 0) return;

            // The same level scaling applies before the split: 50 at level 3 shared by 2 heroes
            // gives 75 each.
            int experiencePartition = observerExperience.experienceExpose * playerDead.level / list_Observer.Count;
            foreach (NetObserverPlayer player in list_Observer)
            {
                player.Networkexperience = player.experience + (uint) experiencePartition;
            }
        }

        /// <summary>
        /// Called for each observer HeroContend reports. An observer that is neither a player nor
        /// an AI is ignored.
        /// </summary>
        private void SetEventTo (NetObserver newObserver)
        {
            NetObserverPlayer player = newObserver as NetObserverPlayer;
            if (player)
            {
                //resetiar stats por si acaso
                newObserver.level = 1;
                newObserver.Networkexperience = 0;
                newObserver.NetworkbaseExperience = 0;
                newObserver.NetworktargetExperience = targetExpInit;

                // The lambda captures this player so the handler knows who died.
                player.eventHeroDead += (data) => PlayerOnDead (data, player);
            }

            NetObserverIA creep = newObserver as NetObserverIA;
            if (creep)
            {
                creep.eventHeroDead += (data) => CreepOnDead (data, creep);
            }
        }

        private static float ExpIncrement = 0.5f;//porciento de la experiencia que se agrega para obtener el proximo level
        public static int MaxLevel = 10;//Maximo level al que puede llegar un heroe
        /// <summary>
        /// Advances at most one level per call. When experience reaches the target, the old target
        /// becomes the base. The next gap is the previous gap plus ExpIncrement of it, and levelUp
        /// then gets the new level. With base 0, target 1000 and 0.5, the next target is 2500, then
        /// 4750. Nothing happens at or above MaxLevel.
        /// </summary>
        public static void FunctionExperience (NetObserver observer, Action<short> levelUp)
        {
            if (observer.level >= MaxLevel)
            {
                return;
            }

            if (observer.experience >= observer.targetExperience)
            {
                uint diffExperience = observer.targetExperience - observer.baseExperience;

                observer.NetworkbaseExperience = observer.targetExperience;
                observer.NetworktargetExperience = observer.targetExperience + ((diffExperience) + (uint) ((float) diffExperience * ExpIncrement));

                observer.level++;

                levelUp (observer.level);
            }
        }

        #region HealthBar Experience

        /// <summary>
        /// Every instance writes the statics, so the last Awake decides what FunctionExperience
        /// uses.
        /// </summary>
        void Awake ()
        {
            ExpIncrement = expIncrement;
            MaxLevel = maxLevel;
        }

        [Header("Settings Experiencia")]
        [Tooltip("Experiencia para alcanzar el primer level")]
        public uint targetExpInit = 1000;
        [Tooltip("Porciento de la experiencia que se agrega para obtener el proximo level")]
        public float expIncrement = 0.5f;

        #endregion HealthBar Experience
    }
}
