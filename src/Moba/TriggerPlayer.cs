/*
 * Sensor attached to a player's observer that lets creep and wandering sensors read the player's
 * team and hero. It is switched off when the hero dies and back on when the hero revives.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba {
    public class TriggerPlayer : MonoBehaviour {

        private NetObserverPlayer observer;
        public SphereCollider trigger;

        public int Team() {
            return observer.characterTeam;
        }

        public Hero Hero() {
            return observer.Hero();
        }

        public void Init(NetObserverPlayer observerPlayer) {

            // Parents the sensor to the observer and resets its local position and scale; the
            // rotation is set in world space.
            transform.parent = observerPlayer.transform;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.rotation = Quaternion.identity;

            this.observer = observerPlayer;
            observerPlayer.eventHeroDead += HeroDead;
            observerPlayer.eventHeroRevive += HeroRevive;
        }

        private void HeroRevive() {
            gameObject.SetActive(true);
        }

        private void HeroDead(DataHeroDead dataherodead) {
            gameObject.SetActive(false);
        }

    }
}
