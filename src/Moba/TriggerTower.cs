/*
 * The detection sphere for an IATower, active only on the server. Enemy creeps and players that
 * cross into it become tower candidates through SetEnemy. Crossing out removes them through
 * RemoveEnemy, which also clears the tower's target if it was that unit. Init, called from
 * IATower.OnActivate, binds the tower, zeroes the local position so the sphere sits on the tower,
 * and sets its radius from RangeView.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class TriggerTower : MonoBehaviour
    {
        IATower tower;
        public SphereCollider trigger;

        public int Team()
        {
            return tower.CharacterTeam;
        }

        public Hero Hero()
        {
            return tower.hero;
        }

        public void Init(IATower tower)
        {
            if (!NetworkServer.active) { Destroy(this); return; }

            this.tower = tower;
            tower.hero.Observer().eventHeroDead += HeroDead;
            transform.localPosition = new Vector3(0f, 0f, 0f);
            trigger.radius = tower.RangeView;
        }

        /// <summary>
        /// Deactivating the GameObject on the tower's death stops trigger callbacks, so a dead
        /// tower collects no more enemies.
        /// </summary>
        void HeroDead(DataHeroDead dataherodead)
        {
            gameObject.SetActive(false);
        }

        void OnTriggerEnter(Collider other)
        {
            TriggerCreep triggerCreep = other.GetComponent<TriggerCreep>();
            if (triggerCreep)
            {
                if (triggerCreep.Team() != tower.CharacterTeam)
                {
                    tower.SetEnemy(triggerCreep.Hero());
                }
                return;
            }
                
            TriggerPlayer triggerPlayer = other.GetComponent<TriggerPlayer>();
            if (triggerPlayer)
            {
                if (triggerPlayer.Team() != tower.CharacterTeam)
                {
                    tower.SetEnemy(triggerPlayer.Hero());
                }
                return;
            }
        }

        /// <summary>
        /// Exit mirrors entry: the same creep-then-player order and the same team test decide which
        /// units are removed.
        /// </summary>
        void OnTriggerExit(Collider other)
        {
            TriggerCreep triggerCreep = other.GetComponent<TriggerCreep>();
            if (triggerCreep)
            {
                if (triggerCreep.Team() != tower.CharacterTeam)
                {
                    tower.RemoveEnemy(triggerCreep.Hero());
                }
                return;
            }
                
            TriggerPlayer triggerPlayer = other.GetComponent<TriggerPlayer>();
            if (triggerPlayer)
            {
                if (triggerPlayer.Team() != tower.CharacterTeam)
                {
                    tower.RemoveEnemy(triggerPlayer.Hero());
                }
                return;
            }
        }
    }
}
