/*
 * Per-player helper with two jobs. On the server it sets the hero's attack destruction distance
 * each time the hero-active event fires. For the local player it drops a selected enemy target
 * once that target gets too far away.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba {
    public class MobaPlayerController : MonoBehaviour {

        private NetObserverPlayer observer;
        public MobaController mobaController;
        private TargetLocalPlayerController targetLPC;

        public void Init(NetObserverPlayer observerPlayer) {
            this.observer = observerPlayer;
            mobaController = MobaController.instance;
            targetLPC = TargetLocalPlayerController.instance;

            // The server check guards only the event subscription.
            if(NetworkServer.active)
            observer.eventHeroActive += delegate (bool active) {
                if (!observer) return;
                if (!observer.Hero()) return;
                observer.Hero()._skill.attackDestructionDistance = mobaController.heroMaxDistanceAttack;
            };
        }

        private void LateUpdate() {

            // si se tiene target, revisar que que no este muy lejos del personaje, si lo esta, deseleccionarlo
            if (observer.isLocalPlayer && targetLPC.observerSelect && !targetLPC.TargetIsAlly()) {
                float sqrDistance = (targetLPC.observerSelect.transform.position - transform.position).sqrMagnitude;
                // The squared distance is compared directly, so maxDistanceTarget is in squared
                // units: a value of 100 allows 10 units.
                if (sqrDistance > mobaController.maxDistanceTarget) {
                    // Passes the current selection back to Select.
                    TargetLocalPlayerController.Select(targetLPC.observerSelect);
                }
            }
        }
    }
}
