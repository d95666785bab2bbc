/*
 * Plays a level-up particle effect for a player. Init places it at the owner's origin and must run
 * before Start, which subscribes to the observer's level-up event. While the effect plays,
 * LateUpdate moves it to the hero's position.
 */
using UnityEngine;

namespace Moba {
    public class LevelUpEffect : MonoBehaviour {

        private NetObserverPlayer observer;
        public ParticleSystem effect;

        public void Init(NetObserverPlayer observer) {
            this.observer = observer;
            // acomodar el efecto dentro del personaje
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        private void Start() {
            observer.eventLevelUp += LevelUp;
        }

        private void LevelUp(int obj) {
            // The first time, the effect object is activated and stopped so that Play starts it
            // from the beginning.
            if (!effect.gameObject.activeSelf) {
                effect.gameObject.SetActive(true);
                effect.Stop();
            }


            effect.Play();

        }

        private void LateUpdate() {
            if (!effect.isPlaying) return;


            // si existe player, seguirlo
            if (observer && observer.Hero()) {
                transform.position = observer.Hero().transform.position;
            }

        }
    }
}
