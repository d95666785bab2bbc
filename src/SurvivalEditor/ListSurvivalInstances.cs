/*
 * Shows the hero catalogue from the world's HeroDB as a collapsible list of ElementInstance
 * entries and turns a clicked entry into a new character of the loaded map. Start caches the
 * catalogue and hides the panel. LoadIA fills and shows the list only once. Add appends a
 * generated CharacterSetting to the map's characters and then refreshes the character list.
 */
using Survival;
using System.Collections.Generic;
using UnityEngine;

namespace SurvivalEditor {
    public class ListSurvivalInstances : MonoBehaviour {
        public WorldPlatform worldPlatform;
        public ListSurvivalCharacters listSurvivalCharacters;

        public ElementInstance elementPrefab;
        public GameObject container;
        public List<ElementInstance> list;
        public List<ElementInstance> elementsSelected;
        public GameObject scrollView;

        [System.NonSerialized]
        public List<HeroDB.HeroSetting> ia;
        public bool isLoaded;

        public bool isShow;
        public GameObject iconHide;
        public float y;

        private void Start() {
            // The starting anchored y is the shown position. It must be read before Show, which
            // moves the panel to it, while Hide moves the panel to y 0.
            y = GetComponent<RectTransform>().anchoredPosition.y;

            Show();
            ia = worldPlatform.HeroDB.ia;
            elementPrefab.gameObject.SetActive(false);
            gameObject.SetActive(false);
            isLoaded = false;
        }

        public void LoadIA() {
            if (isLoaded) {
                return;
            }
            gameObject.SetActive(true);
            for(int i = 0; i < ia.Count; ++i) {
                if(ia[i] != null) {
                    // Null slots are skipped but the loop index is kept, so each entry points at
                    // its own slot. For ia [A, null, B], the elements get indexes 0 and 2.
                    CreateElement(i, ia[i].idHero);
                }
            }
            // After the first load, later calls return at once, such as those made each time a map
            // is opened, and the existing entries are kept.
            isLoaded = true;
        }

        private void CreateElement(int indexElement, int idHero) {
            ElementInstance elementInstance = Instantiate(elementPrefab, container.transform);
            elementInstance.Init(indexElement, idHero);
            list.Add(elementInstance);
        }
        public void Add(ElementInstance elementEvent) {
            if (!elementEvent) {
                Debug.LogError("Element Null");
                return;
            }
            worldPlatform.survivalConfig.characters.Add(CharacterSetting.Generate(elementEvent.idHero, ia[elementEvent.indexElement].heroName, worldPlatform.survivalConfig));
            listSurvivalCharacters.RefreshCharacter();
        }

        public void ToggleShow() {
            if (isShow) {
                Hide();
            }else {
                Show();
            }
        }
        public void Hide() {
            isShow = false;
            scrollView.SetActive(false);
            iconHide.transform.localEulerAngles = new Vector3(0, 0, 90);

            SetY(0);
        }
        public void Show() {
            isShow = true;
            scrollView.SetActive(true);
            iconHide.transform.localEulerAngles = new Vector3(0, 0, -90);

            SetY(y);
        }
        private void SetY(float y) {
            Vector2 pos = GetComponent<RectTransform>().anchoredPosition;
            pos.y = y;
            GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
