/*
 * Edits the map's survival version and map id. LoadSetting copies both values from survivalConfig
 * into pending fields and the text boxes, and typing updates the pending fields. Ok writes them
 * back and reloads the world map. Cancel hides the panel without writing.
 */
using UnityEngine;

namespace SurvivalEditor {
    public class PanelSettingMap : MonoBehaviour {
        public Survival.SurvivalConfig survivalConfig;

        public WorldPlatform worldPlatform;
        public bool isShow;

        public int versionSurvival;
        public int idMap;

        public TMPro.TMP_InputField i_versionSurvival;
        public TMPro.TMP_InputField i_idMap;

        void Start() {
            if (!isShow) {
                Hide();
            }
            // Every keystroke is parsed again, so while 12 is being typed the pending value is 1
            // until the second key arrives.
            i_versionSurvival.onValueChanged.AddListener(OnIdSurvivalChanged);
            i_idMap.onValueChanged.AddListener(OnIdMapChanged);
        }

        /// <summary>
        /// Empty or non-numeric text, such as a field being cleared while typing, leaves the value
        /// as it was.
        /// </summary>
        private void OnIdMapChanged(string value) {
            if (int.TryParse(value, out int id)) {
                idMap = id;
            }
        }

        /// <summary>
        /// Follows the same rule as the map id: only text that parses as an int changes
        /// versionSurvival.
        /// </summary>
        private void OnIdSurvivalChanged(string value) {
            if (int.TryParse(value, out int version)) {
                versionSurvival = version;
            }
        }

        public void LoadSetting() {
            isShow = true;
            gameObject.SetActive(true);

            versionSurvival = survivalConfig.versionSurvival;
            idMap = survivalConfig.idMap;

            i_versionSurvival.text = versionSurvival.ToString();
            i_idMap.text = idMap.ToString();
        }

        public void Hide() {
            isShow = false;
            gameObject.SetActive(false);
        }

        public void Ok() {
            survivalConfig.idMap = idMap;
            survivalConfig.versionSurvival = versionSurvival;
            worldPlatform.LoadMap();

            Hide();
        }

        public void Cancel() {
            Hide();
        }
    }
}
