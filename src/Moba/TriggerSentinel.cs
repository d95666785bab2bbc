/*
 * Server-only sight sphere for IASentinel. Init sizes the sphere from RangeView and hides the
 * trigger once the sentinel's hero dies. Enter and exit events from opposing creeps or players are
 * passed on as SetEnemy and RemoveEnemy, which drive the sentinel's target list and its state
 * changes. Colliders from the sentinel's own team are ignored, and a collider with a creep trigger
 * is never also checked as a player.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class TriggerSentinel : MonoBehaviour
    {
        private IASentinel sentinel;
        // This trigger
        public SphereCollider trigger;

        public int Team()
        {
            return sentinel.CharacterTeam;
        }

        public Hero Hero()
        {
            return sentinel.hero;
        }

        public void Init(IASentinel sentinel)
        {
            // On clients the component removes itself at once, leaving sentinel null, so its
            // callbacks do no work there.
            if (!NetworkServer.active)
            {
                Destroy(this);
                return;
            }
            this.sentinel = sentinel;

            sentinel.hero.Observer().eventHeroDead += HeroDead;

            this.transform.localPosition = new Vector3(0, 0, 0);
            // The sight radius equals RangeView, so an enemy is listed once its trigger overlaps
            // that sphere.
            trigger.radius = sentinel.RangeView;
        }

        /// <summary>
        /// Deactivating the object stops further enter and exit events after the sentinel dies.
        /// </summary>
        private void HeroDead(DataHeroDead dataherodead)
        {
            this.gameObject.SetActive(false);
        }

        void OnTriggerEnter(Collider other)
        {
            TriggerCreep triggerCreep = other.GetComponent<TriggerCreep>();
            if (triggerCreep)
            {
                // SetEnemy also forces the sentinel into ChooseAction.
                if (triggerCreep.Team() != sentinel.CharacterTeam)
                    sentinel.SetEnemy(triggerCreep.Hero());

                return;
            }

            TriggerPlayer triggerPlayer = other.GetComponent<TriggerPlayer>();
            if (triggerPlayer)
            {
                if (triggerPlayer.Team() != sentinel.CharacterTeam)
                    sentinel.SetEnemy(triggerPlayer.Hero());

                return;
            }
        }

        void OnTriggerExit(Collider other)
        {
            TriggerCreep triggerCreep = other.GetComponent<TriggerCreep>();
            if (triggerCreep)
            {
                // RemoveEnemy also drops the current target if it is this hero.
                if (triggerCreep.Team() != sentinel.CharacterTeam)
                    sentinel.RemoveEnemy(triggerCreep.Hero());

                return;
            }

            TriggerPlayer triggerPlayer = other.GetComponent<TriggerPlayer>();
            if (triggerPlayer)
            {
                if (triggerPlayer.Team() != sentinel.CharacterTeam)
                    sentinel.RemoveEnemy(triggerPlayer.Hero());

                return;
            }
        }
    }
}
