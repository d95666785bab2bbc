/*
 * List entry for one character in the survival config. Init shows a copy of its hero model with
 * its behaviour stripped and binds the name field, so edits go straight into the shared
 * CharacterSetting. Select, Remove and Setting forward to the owning ListSurvivalCharacters, which
 * calls StateSelected to switch the marker and animation.
 */
using Survival;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class ElementCharacter : MonoBehaviour {
        public ListSurvivalCharacters listSurvivalCharacters;
        public GameObject containerBody;
        public GameObject selected;
        public Animator anim;
        public TMP_InputField i_name;
        public CharacterSetting characterSetting;

        public void Init(CharacterSetting characterSetting) {
            this.characterSetting = characterSetting;
            // idHero is used directly as an index into AllHero, so it must be a valid position
            // there.
            HeroDB.HeroSetting heroSetting = listSurvivalCharacters.worldPlatform.HeroDB.AllHero[(int)characterSetting.idHero];

            gameObject.SetActive(true);
            GameObject heroInstance = Instantiate(heroSetting.heroPrefab, containerBody.transform);
            i_name.text = characterSetting.nameCharacter;
            // The listener is added after the text is set, so the initial fill isn't routed
            // through OnNameChanged.
            i_name.onValueChanged.AddListener(OnNameChanged);
            heroInstance.transform.localPosition = Vector3.zero;
            heroInstance.transform.localEulerAngles = Vector3.zero;
            heroInstance.transform.localScale = Vector3.one;

            ClearHero(heroInstance);
            StateSelected(false);
        }

        private void OnNameChanged(string value) {
            characterSetting.nameCharacter = value;
        }

        public void Select() {
            listSurvivalCharacters.Select(this);
        }

        public void ChangedName(string name) {
            characterSetting.nameCharacter = name;
        }

        public void Remove() {
            listSurvivalCharacters.Remove(this, true);
        }

        public void Setting() {
            listSurvivalCharacters.Setting(this);
        }

        /// <summary>
        /// Plays "idleRotate" when selected and "stop" otherwise.
        /// </summary>
        public void StateSelected(bool select) {
            if(select) {
                anim.Play("idleRotate");
                selected.SetActive(true);
            } else {
                anim.Play("stop");
                selected.SetActive(false);
            }
        }

        public void ClearHero(GameObject hero) {
            // Destroys every MonoBehaviour, CharacterController and ParticleSystem under the copy,
            // leaving a static model. Renderers are moved onto this element's layer so they draw
            // with it.
            MonoBehaviour[] monoBehaviours = hero.GetComponentsInChildren<MonoBehaviour>();
            foreach(var item in monoBehaviours) {
                Destroy(item);
            }

            CharacterController[] characterControllers = hero.GetComponentsInChildren<CharacterController>();
            foreach(var item in characterControllers) {
                Destroy(item);
            }

            Renderer[] renderers = hero.GetComponentsInChildren<Renderer>();
            foreach(var item in renderers) {
                item.gameObject.layer = gameObject.layer;
            }

            ParticleSystem[] particleSystems = hero.GetComponentsInChildren<ParticleSystem>();
            foreach(var item in particleSystems) {
                Destroy(item);
            }
        }
    }
}
