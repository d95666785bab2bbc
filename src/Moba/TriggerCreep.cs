/*
 * Server-side sight sensor for an IACreep, sized to its RangeView and disabled when its hero dies.
 * On entry it checks the other collider's components in a fixed order and acts on the first match:
 * an own-team lane point goes to SetPath, while an opposing creep, player, tower, cristal or build
 * goes to SetEnemy. Only exits of opposing players are reported, through RemoveEnemy; other
 * opponents stay in the creep's list until they are pruned as dead or destroyed.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba {
    public class TriggerCreep : MonoBehaviour {

        private IACreep creep;
        public SphereCollider trigger;

        public int Team() {
            return creep.CharacterTeam;
        }

        public Hero Hero() {
            return creep.hero;
        }

        public void Init(IACreep creep) {

            // On clients only this component is removed, before any state is stored.
            if (!NetworkServer.active) {
                Destroy(this);
                return;
            }

            this.creep = creep;

            creep.hero.Observer().eventHeroDead += HeroDead;

            transform.localPosition = new Vector3(0, 0, 0);
            // The radius is copied from RangeView once here; later changes to RangeView are not
            // picked up.
            trigger.radius = creep.RangeView;
        }

        private void HeroDead(DataHeroDead dataherodead) {
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter(Collider other) {

            // trigger lane
            TriggerPath point_path = other.GetComponent<TriggerPath>();
            if (point_path) {
                // Only lane points of the creep's own team are followed; the return stops a lane
                // point from being tested as anything else.
                if (point_path.Team() == creep.CharacterTeam) {
                    creep.SetPath(point_path);
                }
                return;
            }

            // trigger creep
            TriggerCreep other_creep = other.GetComponent<TriggerCreep>();
            if (other_creep) {
                // Same-team creeps are ignored; two opposing creeps each see the other through
                // their own TriggerCreep.
                if (other_creep.Team() != creep.CharacterTeam) {
                    creep.SetEnemy(other_creep.Hero());
                }
                return;
            }

            // trigger player
            TriggerPlayer player = other.GetComponent<TriggerPlayer>();
            if (player) {
                if (player.Team() != creep.CharacterTeam) {
                    creep.SetEnemy(player.Hero());
                }
                return;
            }

            // trigger tower
            TriggerTower tower = other.GetComponent<TriggerTower>();
            if (tower) {
                if (tower.Team() != creep.CharacterTeam) {
                    creep.SetEnemy(tower.Hero());
                }
                return;
            }

            // trigger cristal
            TriggerCristal cristal = other.GetComponent<TriggerCristal>();
            if (cristal) {
                if(cristal.Team() != creep.CharacterTeam) {
                    creep.SetEnemy(cristal.Hero());
                }
                return;
            }

            // trigger build
            TriggerBuild build = other.GetComponent<TriggerBuild>();
            if (build) {
                if(build.Team() != creep.CharacterTeam) {
                    creep.SetEnemy(build.Hero());
                }
                return;
            }

        }

        private void OnTriggerExit(Collider other) {
            // trigger player
            TriggerPlayer trigger_player = other.GetComponent<TriggerPlayer>();
            if (trigger_player) {
                if (trigger_player.Team() != creep.CharacterTeam) {
                    creep.RemoveEnemy(trigger_player.Hero());
                }
                return;
            }


        }
    }

}
