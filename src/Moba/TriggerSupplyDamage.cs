/*
 * A sphere trigger that feeds an IASupplyDamage its enemies. On the server, creeps and players of
 * another team that enter the sphere are passed to SetEnemy, and those that leave are passed to
 * RemoveEnemy. Init must run before any trigger callback, since it sets the owner, centres the
 * sphere on the parent and sizes it to RangeView. When the owner dies the whole trigger object is
 * deactivated, which stops further reports.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class TriggerSupplyDamage : MonoBehaviour
    {
        IASupplyDamage iaHero;
        public SphereCollider trigger;

        public int Team()
        {
            return iaHero.CharacterTeam;
        }

        public Hero Hero()
        {
            return iaHero.hero;
        }

        public void Init(IASupplyDamage iaHero)
        {
            // On clients only this component is removed; the GameObject and its collider remain,
            // and iaHero stays unset.
            if (!NetworkServer.active) { Destroy(this); return; }

            this.iaHero = iaHero;
            iaHero.hero.Observer().eventHeroDead += HeroDead;
            transform.localPosition = new Vector3(0f, 0f, 0f);
            trigger.radius = iaHero.RangeView;
        }

        void HeroDead(DataHeroDead dataherodead)
        {
            gameObject.SetActive(false);
        }

        void OnTriggerEnter(Collider other)
        {
            // Creeps are checked before players, and a collider with neither component is ignored.
            // Same-team units are ignored too.
            TriggerCreep triggerCreep = other.GetComponent<TriggerCreep>();
            if (triggerCreep)
            {
                if (triggerCreep.Team() != iaHero.CharacterTeam)
                {
                    iaHero.SetEnemy(triggerCreep.Hero());
                }
                return;
            }
                
            TriggerPlayer triggerPlayer = other.GetComponent<TriggerPlayer>();
            if (triggerPlayer)
            {
                if (triggerPlayer.Team() != iaHero.CharacterTeam)
                {
                    iaHero.SetEnemy(triggerPlayer.Hero());
                }
                return;
            }
        }

        void OnTriggerExit(Collider other)
        {
            TriggerCreep triggerCreep = other.GetComponent<TriggerCreep>();
            if (triggerCreep)
            {
                if (triggerCreep.Team() != iaHero.CharacterTeam)
                {
                    iaHero.RemoveEnemy(triggerCreep.Hero());
                }
                return;
            }
                
            TriggerPlayer triggerPlayer = other.GetComponent<TriggerPlayer>();
            if (triggerPlayer)
            {
                if (triggerPlayer.Team() != iaHero.CharacterTeam)
                {
                    iaHero.RemoveEnemy(triggerPlayer.Hero());
                }
                return;
            }
        }
    }
}
