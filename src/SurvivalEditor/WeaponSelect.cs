/*
 * Lists the edited character's hero weapons as selectable buttons and records the choice in the
 * character copy. Load clears the old buttons, finds the hero in HeroDB by the copy's idHero and
 * creates one ElementWeapon per weaponList entry. It marks the button whose index equals
 * weaponEquip. Select moves the mark and stores the new index, which reaches the original only
 * through the panel's Ok.
 */
using Resultado.Meg.SO6a;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SurvivalEditor {
    public class ElementWeapon : MonoBehaviour {
        public WeaponSelect weaponSelect;

        public WeaponItem weaponDbWeapon;
        public Image img;
        public GameObject objSelect;

        public int indexWeapon;

        public void Init(int indexWeapon, WeaponItem weaponDbWeapon) {
            this.indexWeapon = indexWeapon;
            this.weaponDbWeapon = weaponDbWeapon;

            gameObject.SetActive(true);
            // Without icon_1, the button keeps the sprite it was cloned with.
            if (weaponDbWeapon.icon_1) {
                img.sprite = weaponDbWeapon.icon_1;
            }


            StateSelect(false);
        }

        public void StateSelect(bool select) {
            objSelect.SetActive(select);
        }

        public void Select() {
            weaponSelect.Select(this);
        }

    }
    public class WeaponSelect : MonoBehaviour {
        public HeroDB heroDB;
        public PanelSettingInstance settingInstance;

        public GameObject container;

        public ElementWeapon elementPrefab;
        public ElementWeapon elementSelect;
        public List<ElementWeapon> list;
        public void Load() {
            Clear();
            elementPrefab.gameObject.SetActive(false);
            CharacterSetting charaterCopy = settingInstance.characterCopy;
            // AllHero is indexed directly by idHero, so the id must be a valid position in that
            // list.
            WeaponDB weaponDB = heroDB.AllHero[charaterCopy.idHero].weaponDB;
            for (int i =  0; i< weaponDB.weaponList.Length;i++) {
                CreateWeapon(i, weaponDB.weaponList[i]);
            }
        }

        private void CreateWeapon(int indexWeapon, WeaponItem weaponDbWeapon) {
            ElementWeapon elementWeapon = Instantiate(elementPrefab, container.transform);
            elementWeapon.Init(indexWeapon, weaponDbWeapon);
            list.Add(elementWeapon);

            // If no index matches weaponEquip, nothing is marked and elementSelect stays null
            // after Clear.
            if(settingInstance.characterCopy.weaponEquip == indexWeapon) {
                elementWeapon.StateSelect(true);
                elementSelect = elementWeapon;
            }
        }

        private void Clear() {
            for (int i = 0; i < list.Count; i++) {
                Destroy(list[i].gameObject);
            }
            list.Clear();
            elementSelect = null;
        }

        public void Select(ElementWeapon e) {
            if (elementSelect) {
                elementSelect.StateSelect(false);
            }
            this.elementSelect = e;
            elementSelect.StateSelect(true);

            settingInstance.characterCopy.weaponEquip = e.indexWeapon;
        }
    }
}
