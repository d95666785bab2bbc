/*
 * At game start, registers a setup that runs for each new player observer. Every peer adds the
 * experience-exposure component, a LevelUpEffect child and a MobaPlayerController. Only the server
 * creates the TriggerPlayer and HealEffect instances, and each piece receives the observer through
 * its Init.
 */
using UnityEngine;
using UnityEngine.Networking;
using Moba.Supply;

namespace Moba
{
    public class MobaPlayerInit : MonoBehaviour
    {
		public TriggerPlayer triggerPlayerPrefab;
		public Moba.Supply.HealEffect effectPrefab;
        public LevelUpEffect levelUpEffectPrefab;

        /// <summary>
        /// Experiencia que brinda un heroe al morir
        /// </summary>
        [Tooltip("Experiencia que brinda un heroe al morir")]
        public int experienceExpose;

        void Start()
        {
            GameEvent.AddEventInitGame(InitGame);
        }

        void InitGame()
        {
            HeroContend.instance.AddEventNewObserver(
                (NetObserver newObserver) =>
                {
                    NetObserverPlayer observer = newObserver as NetObserverPlayer;
                    if (observer != null)
                    {
                        // The int experienceExpose is copied into the new component, so later
                        // changes to this field do not reach observers that are already set up.
                        observer.gameObject.AddComponent<ObserverExperienceExpose>().experienceExpose = experienceExpose;

                        if (NetworkServer.active)
                        {
                            TriggerPlayer trigger = Instantiate<TriggerPlayer>(triggerPlayerPrefab);
                            trigger.Init(observer);

							HealEffect effect = Instantiate<HealEffect>(effectPrefab);
							effect.Init(observer);
                        }

                        // The level-up effect is parented to the observer so that it follows it.
                        // The trigger and the heal effect are created without a parent.
                        LevelUpEffect levelUpEffect = Instantiate<LevelUpEffect>(levelUpEffectPrefab,observer.transform);
                        levelUpEffect.Init(observer);

                        observer.gameObject.AddComponent<MobaPlayerController>().Init(observer);
                    }
                }
            );
        }

    }
}
