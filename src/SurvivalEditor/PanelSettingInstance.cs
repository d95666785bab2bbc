/*
 * Edits one CharacterSetting through a clone. Show keeps the original, clones it into
 * characterCopy, and then loads the title, stat and weapon sub-panels. All three read that copy,
 * so the clone must come first. Ok calls Copy on the edited copy with the original as its argument
 * and then hides the panel. Cancel just hides it, and the edits are dropped.
 */
using UnityEngine;
namespace SurvivalEditor {
    public class PanelSettingInstance : MonoBehaviour {
        public CharacterSetting characterCopy;
        public CharacterSetting characterOriginal;

        public TitleInstance titleInstance;
        public InfoInstance infoInstance;

        public WeaponSelect weaponSelect;

        public bool isShow;
        void Start() {
            if (!isShow) {
                Hide();
            }
        }

        public void Show(CharacterSetting character) {
            isShow = true;
            characterOriginal = character;
            characterCopy = (CharacterSetting) character.Clone();
            titleInstance.Load();
            infoInstance.Load();
            weaponSelect.Load();
            this.gameObject.SetActive(true);
        }

        public void Hide() {
            this.gameObject.SetActive(false);
            isShow = false;
        }

        public void Ok() {
            characterCopy.Copy(characterOriginal);
            Hide();
        }

        public void Cancel() {
            Hide();
        }
    }
}
