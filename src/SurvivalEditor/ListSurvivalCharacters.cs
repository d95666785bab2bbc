/*
 * Panel that lists the survival config's characters as ElementCharacter rows, keeps at most one
 * selected and slides between an open and a collapsed height. RefreshCharacter rebuilds every row
 * from worldPlatform.survivalConfig.characters. Remove can also delete the character from the
 * config, and it always asks worldPlatform to refresh its instances. Start saves the open y and
 * then hides the panel.
 */
using Survival;
using System.Collections.Generic;
using UnityEngine;

namespace SurvivalEditor {
    public class ListSurvivalCharacters : MonoBehaviour {
        public WorldPlatform worldPlatform;
        public PanelSettingInstance settingInstance;
        public ElementCharacter elementPrefab;
        public GameObject container;
        public List<ElementCharacter> list;
        public GameObject scrollView;
        public bool isShow;
        public GameObject iconHide;
        public float y;

        [System.NonSerialized]
        public List<HeroDB.HeroSetting> ia;
        [System.NonSerialized]
        public ElementCharacter elementSelected;

        private void Start() {
            // The scene y is kept as the open position; Hide uses -22 and Show restores this
            // value.
            y = ((RectTransform)transform).anchoredPosition.y;
            Show();

            ia = worldPlatform.HeroDB.ia;
            elementPrefab.gameObject.SetActive(false);

            // The panel stays inactive until RefreshCharacter activates it.
            gameObject.SetActive(false);
        }

        private void CreateElement(CharacterSetting characterSetting) {
            ElementCharacter instance = Instantiate(elementPrefab, container.transform);
            instance.Init(characterSetting);

            list.Add(instance);
        }

        /// <summary>
        /// Unselects the previous row first; selecting the same row again leaves it selected.
        /// </summary>
        public void Select(ElementCharacter elementEvent) {
            if(elementSelected) {
                elementSelected.StateSelected(false);
            }

            this.elementSelected = elementEvent;
            this.elementSelected.StateSelected(true);
        }

        public void RefreshCharacter() {
            gameObject.SetActive(true);
            RemoveAll();

            foreach(CharacterSetting characterSetting in worldPlatform.survivalConfig.characters) {
                CreateElement(characterSetting);
            }
        }

        public void RemoveAll() {
            // The i--, i++ step nets to zero, so list[0] is removed on each pass until Remove has
            // emptied the list.
            for(int i = 0; i < list.Count; i--, i++) {
                Remove(list[i], false);
            }
        }

        public void Remove(ElementCharacter element, bool affectConfig) {
            if(affectConfig) {
                worldPlatform.survivalConfig.RemoveCharacter(element.characterSetting.idCharacter);
            }

            // Clearing the selection keeps Select from calling StateSelected on a destroyed row.
            if(elementSelected == element) {
                elementSelected = null;
            }

            list.Remove(element);
            Destroy(element.gameObject);

            // Runs once per removed row, so RemoveAll refreshes worldPlatform once for each
            // character.
            worldPlatform.RefreshInstance();
        }

        public void Setting(ElementCharacter element) {
            settingInstance.Show(element.characterSetting);
        }


        public void ToggleShow() {
            if(isShow) {
                Hide();
            } else {
                Show();
            }
        }

        public void Hide() {
            isShow = false;
            scrollView.SetActive(false);
            iconHide.transform.localEulerAngles = new Vector3(0, 0, -90);
            SetY(-22f);
        }

        public void Show() {
            isShow = true;
            scrollView.SetActive(true);
            iconHide.transform.localEulerAngles = new Vector3(0, 0, 90);
            SetY(y);
        }

        private void SetY(float y) {
            Vector2 pos = ((RectTransform)transform).anchoredPosition;
            pos.y = y;

            ((RectTransform)transform).anchoredPosition = pos;
        }

        public bool HasSelected() {
            return elementSelected != null;
        }
    }
}
