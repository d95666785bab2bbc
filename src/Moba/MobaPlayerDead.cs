/*
 * Sets player respawn timers on the server. At game start it registers a callback for each new
 * observer. For player observers it sets the auto-revive time, starts the death time at
 * minTimeDead and rescales it on every level-up.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class MobaPlayerDead : MonoBehaviour
    {
        /// <summary>
        /// Tiempo minimo para sobrevivir
        /// </summary>
        [Tooltip("Tiempo minimo para sobrevivir")]
        public short minTimeDead;

        /// <summary>
        /// Tiempo maximo para sobrevivir
        /// </summary>
        [Tooltip("Tiempo maximo para sobrevivir")]
        public short maxTimeDead;

        public MobaPlayerExperience mobaPlayerExperience;

        /// <summary>
        /// Tiempo para revivir despues de matar al Centinela
        /// </summary>
        [Tooltip("Tiempo para revivir despues de matar al Centinela")]
        public short timeAutoRevive = 4;

        void Start()
        {
            if(NetworkServer.active)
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
                        observer.timeDeadAutoRevive = timeAutoRevive;
                        observer.timeDead = minTimeDead;
                        observer.eventLevelUp +=
                            (int level) =>
                            {
                                // Death time grows linearly from minTimeDead at level 1 to
                                // maxTimeDead at mobaPlayerExperience.maxLevel. The cast to short
                                // truncates: with min 5, max 12, maxLevel 11 and level 6, the
                                // fraction is 0.5, and 5 + 7 × 0.5 = 8.5 becomes 8.
                                float percentTimeDead = (float)(level - 1) / (float)(mobaPlayerExperience.maxLevel - 1);
                                observer.timeDead = (short)(minTimeDead + (maxTimeDead - minTimeDead) * percentTimeDead);
                            };
                    }
                }
            );
        }
    }
}
