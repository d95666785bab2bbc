/*
 * Shows the name of the character being edited, read from the panel's clone.
 */
using TMPro;
using UnityEngine;

namespace SurvivalEditor {
    public class TitleInstance : MonoBehaviour {
        public PanelSettingInstance settingInstance;

        public TextMeshProUGUI text;


        public void Load() {
            text.text = settingInstance.characterCopy.nameCharacter;
        }
    }
}
