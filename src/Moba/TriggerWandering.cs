/*
 * Server-side sight sensor for an IAWandering, sized to its RangeView and disabled when its hero
 * dies. It reacts only to opposing creeps and players: entering reports them through SetEnemy and
 * leaving reports them through RemoveEnemy. Lane points and structures are ignored.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba {
    public class TriggerWandering : MonoBehaviour {

        private IAWandering wandering;
        public SphereCollider trigger;

        public int Team() {
            return wandering.CharacterTeam;
        }

        public Hero Hero() {
            return wandering.hero;
        }

        public void Init(IAWandering wandering) {

            // On clients only this component is removed, and nothing is subscribed.
            if (!NetworkServer.active) {
                Destroy(this);
                return;
            }

            this.wandering = wandering;

            wandering.hero.Observer().eventHeroDead += HeroDead;

            transform.localPosition = new Vector3(0, 0, 0);
            trigger.radius = wandering.RangeView;
        }

        private void HeroDead(DataHeroDead dataherodead) {
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter(Collider other) {

            // trigger creep
            TriggerCreep creep = other.GetComponent<TriggerCreep>();
            // Creeps are recognised by their TriggerCreep sensor and players by TriggerPlayer; the
            // first match returns.
            if (creep) {
                if (creep.Team() != wandering.CharacterTeam) {
                    wandering.SetEnemy(creep.Hero());
                }
                return;
            }

            // trigger player
            TriggerPlayer player = other.GetComponent<TriggerPlayer>();
            if (player) {
                if (player.Team() != wandering.CharacterTeam) {
                    wandering.SetEnemy(player.Hero());
                }
                return;
            }

        }

        private void OnTriggerExit(Collider other) {

            // trigger creep
            TriggerCreep creep = other.GetComponent<TriggerCreep>();
            // Unlike TriggerCreep, this sensor reports creep exits as well.
            if (creep) {
                if (creep.Team() != wandering.CharacterTeam) {
                    wandering.RemoveEnemy(creep.Hero());
                }
                return;
            }

            // trigger player
            TriggerPlayer player = other.GetComponent<TriggerPlayer>();
            if (player) {
                if (player.Team() != wandering.CharacterTeam) {
                    wandering.RemoveEnemy(player.Hero());
                }
                return;
            }

        }
    }
}
