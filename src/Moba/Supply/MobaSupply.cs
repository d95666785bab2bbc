using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Moba.Supply
{
    /// <summary>
    /// Healing zone for one team. Allied heroes entering the trigger have their HealEffect added to
    /// a list, and leaving removes it. On the server, a coroutine walks the list every intervalo
    /// seconds. It restores a share of each living hero's maximum HP and energy, and sends particle
    /// RPCs that show idle and heal effects. Entries whose effect, observer or hero is gone, or
    /// whose hero is dead, are switched off and dropped during the walk.
    /// </summary>
    public class MobaSupply : MonoBehaviour
    {
        public Collider coll;
        /// <summary>
        /// Fractions of the hero's maximum restored per tick. minIncrement is the lowest amount for
        /// each.
        /// </summary>
        public float incrementHp = 0.1f;
        public float incrementEnergy = 0.1f;
        public int minIncrement = 1;
        public float intervalo = 0.5f;
        public int Team;
        
        public List<HealEffect> healers;
        void Awake()
        {
            // Healing runs only where the server is active. Clients just receive the particle
            // RPCs.
            if (UnityEngine.Networking.NetworkServer.active)
            {
                StartCoroutine(UpdatePower());
            }
        }
        private void OnDestroy()
        {
            StopAllCoroutines();
        }
        IEnumerator UpdatePower()
        {
            while (true)
            {
                for (int i = 0; i < healers.Count; i++)
                {
                    if (healers[i] && healers[i].observer && healers[i].observer.Hero() && !healers[i].observer.Hero().IsDead())
                    {
                        var hero = healers[i].observer.Hero();
                        bool idle = false;
                        if (hero.GetPoint() < hero.GetMaxPoint())
                        {
                            // For example, 500 max HP with incrementHp 0.1 gives 50 per tick,
                            // while 5 max HP gives 0.5, which is raised to minIncrement 1. The sum
                            // is capped, so 480 of 500 becomes 500.
                            float inc = hero.GetMaxPoint() * incrementHp;
                            if (inc < minIncrement)
                            {
                                inc = minIncrement;
                            }

                            float hp = hero.GetPoint() + inc;

                            if (hp > hero.GetMaxPoint())
                            {
                                hp = hero.GetMaxPoint();
                            }
                            hero.SetPoint(hp);

                            // Despite its name, this flag becomes the heal argument below: true
                            // only when HP or energy actually rose this tick.
                            idle = true;
                        }
                        if (hero.GetEnergy() < hero.GetMaxEnergy())
                        {
                            float inc = hero.GetMaxEnergy() * incrementEnergy;
                            if (inc < minIncrement)
                            {
                                inc = minIncrement;
                            }

                            float energy = hero.GetEnergy() + inc;
                            if (energy > hero.GetMaxEnergy())
                            {
                                energy = hero.GetMaxEnergy();
                            }
                            hero.SetEnergy(energy);

                            idle = true;
                        }

                        // Idle particles play for every live ally inside; heal particles play only
                        // on ticks that restored something.
                        healers[i].CallRpc_Emit(true, idle);
                    }
                    else
                    {
                        // A destroyed effect cannot receive an RPC, so only a surviving one is
                        // switched off before removal.
                        if (healers[i])
                        {
                            healers[i].CallRpc_Emit(false,false);
                        }
                        healers.RemoveAt(i);
                        // Stepping back keeps the element that shifted into slot i from being
                        // skipped.
                        i--;
                        continue;
                    }
                }
                yield return new WaitForSeconds(intervalo);
            }
        }
        private void OnTriggerEnter(Collider other)
        {
            var hero = other.GetComponent<Hero>();

            if(hero)
            {
                // Enemies are only logged. For allies, the effect is found among the observer's
                // children.
                if (hero.Observer().characterTeam == Team)
                {
                    var heal = hero.Observer().GetComponentInChildren<HealEffect>();

                    healers.Add(heal);
                }
                else
                {
                    Debug.Log("EnemyEnter");
                }
            }
        }
        private void OnTriggerExit(Collider other)
        {
            var hero = other.GetComponent<Hero>();

            if(hero)
            {
                if (hero.Observer().characterTeam == Team)
                {
                    // Entries are matched by observer. When none matches, heal is null and no RPC
                    // is sent.
                    var heal = healers.Find(e => e.observer == hero.observer);

                    if (heal)
                    {
                        heal.CallRpc_Emit(false, false);
                    }
                    healers.Remove(heal);
                }
                else
                {
                    Debug.Log("EnemyOut");
                }
            }
        }
    }
}
