/*
 * Editor panel for the survival config's header fields, rewards and ordered event groups.
 * LoadSurvival takes worldPlatform.survivalConfig, copies its values into the inputs and rebuilds
 * one ElementEvent row per group, and it can reopen one of them by index. The field listeners
 * added in Start write each edit straight into the config and ignore text that isn't an integer.
 * Opening a row loads that group into worldPlatform. Moving a row reorders the config's groups and
 * rebuilds the list, reopening the group that was open.
 */
using Survival;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace SurvivalEditor {
    public class ListSurvivalEvents : MonoBehaviour {
        public WorldPlatform worldPlatform;
        public PanelSettingMap settingMap;
        public ElementEvent elementPrefab;
        public GameObject container;

        /// <summary>
        /// Each input mirrors one config field; integer fields are written only when the text
        /// parses.
        /// </summary>
        public TMP_InputField i_idSurvival;
        public TMP_InputField i_name;
        public TMP_InputField i_delayStart;
        public TMP_InputField i_delayBetween;
        public TMP_InputField i_number;
        public TMP_InputField i_difficulty;
        public TMP_InputField i_date;
        public TMP_InputField i_cost;

        public TMP_InputField i_oro;
        public TMP_InputField i_diamond;
        public TMP_InputField i_honor;

        /// <summary>
        /// The config being edited, taken from worldPlatform on each LoadSurvival; null until the
        /// first load.
        /// </summary>
        private SurvivalConfig survivalConfig;
        public List<ElementEvent> list;
        private ElementEvent elementSelected;

        private void Start() {
            // Listeners that test survivalConfig skip their write while it is null.
            survivalConfig = null;

            elementPrefab.gameObject.SetActive(false);
            gameObject.SetActive(false);

            i_idSurvival.onValueChanged.AddListener(OnIdSurvival);
            i_name.onValueChanged.AddListener(OnNameChanged);
            i_delayStart.onValueChanged.AddListener(OnDelayStartChanged);
            i_delayBetween.onValueChanged.AddListener(OnDelayBetweenChanged);
            i_number.onValueChanged.AddListener(OnNumberChanged);
            i_difficulty.onValueChanged.AddListener(OnLevelChanged);
            i_date.onValueChanged.AddListener(OnDateChanged);
            i_cost.onValueChanged.AddListener(OnCostChanged);

            i_oro.onValueChanged.AddListener(OnOroChanged);
            i_diamond.onValueChanged.AddListener(OnDiamondChanged);
            i_honor.onValueChanged.AddListener(OnHonorChanged);
        }

        private void OnHonorChanged(string value) {
            if(survivalConfig && int.TryParse(value, out int honor)) {
                survivalConfig.reward.honor = honor;
            }
        }

        private void OnDiamondChanged(string value) {
            if(survivalConfig && int.TryParse(value, out int diamond)) {
                survivalConfig.reward.diamond = diamond;
            }
        }

        private void OnOroChanged(string value) {
            if(survivalConfig && int.TryParse(value, out int oro)) {
                survivalConfig.reward.oro = oro;
            }
        }

        private void OnCostChanged(string value) {
            if(survivalConfig && int.TryParse(value, out int cost)) {
                survivalConfig.info.cost = cost;
            }
        }

        /// <summary>
        /// The date is stored as typed, with no parsing.
        /// </summary>
        private void OnDateChanged(string value) {
            if(survivalConfig) {
                survivalConfig.info.dataCreate = value;
            }
        }

        private void OnNameChanged(string value) {
            if(survivalConfig) {
                survivalConfig.info.name = value;
            }
        }

        private void OnIdSurvival(string value) {
            if(survivalConfig) {
                survivalConfig.idSurvival = value;
            }
        }

        private void OnDelayStartChanged(string value) {
            if(survivalConfig && int.TryParse(value, out int delayStart)) {
                survivalConfig.eventSurvival.delayStart = delayStart;
            }
        }

        private void OnDelayBetweenChanged(string value) {
            if(survivalConfig && int.TryParse(value, out int delayBetweenEvent)) {
                survivalConfig.eventSurvival.delayBetweenEvent = delayBetweenEvent;
            }
        }

        private void OnLevelChanged(string value) {
            if(int.TryParse(value, out int difficulty)) {
                survivalConfig.info.difficultySurvival = difficulty;
            }
        }

        private void OnNumberChanged(string value) {
            if(int.TryParse(value, out int number)) {
                survivalConfig.info.numberSurvival = number;
            }
        }

        /// <summary>
        /// selected is a row index; the default, -1, opens no row.
        /// </summary>
        public void LoadSurvival(int selected = -1) {
            gameObject.SetActive(true);
            // Old rows are destroyed first so they don't pile up across reloads.
            RemoveAll();

            survivalConfig = worldPlatform.survivalConfig;
            i_idSurvival.text = survivalConfig.idSurvival;
            i_name.text = survivalConfig.info.name;
            i_delayStart.text = survivalConfig.eventSurvival.delayStart.ToString();
            i_delayBetween.text = survivalConfig.eventSurvival.delayBetweenEvent.ToString();
            i_number.text = survivalConfig.info.numberSurvival.ToString();
            i_difficulty.text = survivalConfig.info.difficultySurvival.ToString();
            i_date.text = survivalConfig.info.dataCreate;
            i_cost.text = survivalConfig.info.cost.ToString();

            i_oro.text = survivalConfig.reward.oro.ToString();
            i_diamond.text = survivalConfig.reward.diamond.ToString();
            i_honor.text = survivalConfig.reward.honor.ToString();

            // Rows are built in config order, so a row's index matches its group's index.
            for(int i = 0; i < worldPlatform.survivalConfig.eventSurvival.groups.Count; i++) {
                CreateElement(i, worldPlatform.survivalConfig.eventSurvival.groups[i]);
            }

            // Only the row whose index equals selected is opened; an index past the last row opens
            // nothing.
            if(selected != -1) {
                for(int i = 0; i < list.Count; i++) {
                    if(selected == i) {
                        this.Open(list[i]);
                    }
                }
            }
        }

        public void AddElement() {
            // The new group is appended to the config first, then gets a row at the matching last
            // index.
            survivalConfig.eventSurvival.groups.Add(new GroupInstanceSetting());
            int index = survivalConfig.eventSurvival.groups.Count - 1;

            CreateElement(index, survivalConfig.eventSurvival.groups[index]);
        }

        public void RemoveAll() {
            // As in the characters list, the i--, i++ step keeps i at 0 while Remove shrinks the
            // list.
            for(int i = 0; i < list.Count; i--, i++) {
                Remove(list[i], false);
            }
        }

        public void UpdateState() {
            for(int i = 0; i < list.Count; i++) {
                list[i].UpdateState(i);
            }
        }

        public void Remove(ElementEvent element, bool affectConfig) {
            if(affectConfig)
                survivalConfig.eventSurvival.groups.Remove(element.survivalGroup);

            // Destroy takes effect at frame end, so the row is still valid while it leaves the
            // list; UpdateState then renumbers the rest.
            Destroy(element.gameObject);
            list.Remove(element);

            UpdateState();
        }

        private void CreateElement(int index, GroupInstanceSetting survivalGroup) {
            ElementEvent instance = Instantiate(elementPrefab, container.transform);
            instance.Init(index, survivalGroup);

            list.Add(instance);
            // Every row is renumbered so the previous last row re-enables its Down button.
            UpdateState();
        }

        public void Open(ElementEvent elementEvent) {
            // Only one row is open at a time; closing the previous one also re-enables its remove
            // button.
            if(elementSelected) {
                elementSelected.StateOpen(false);
            }

            this.elementSelected = elementEvent;
            this.elementSelected.StateOpen(true);

            worldPlatform.LoadEvent(elementEvent.survivalGroup);
        }

        public void Setting() {
            settingMap.LoadSetting();
        }

        public void Up(ElementEvent elementEvent) {
            // The list is rebuilt only when the config's Up reports a change; the rebuild destroys
            // all rows, including the one passed in.
            if(worldPlatform.survivalConfig.eventSurvival.Up(elementEvent.survivalGroup)) {
                int idSelected = -1;
                if(elementSelected) {
                    // The open element is found again by its group's new position in the config.
                    idSelected = worldPlatform.survivalConfig.eventSurvival.groups.IndexOf(elementSelected.survivalGroup);
                }

                // Example: if the open group moves from index 2 to 1, IndexOf returns 1 and
                // LoadSurvival(1) reopens it after the rebuild.
                LoadSurvival(idSelected);
            }
        }

        public void Down(ElementEvent elementEvent) {
            // Mirrors Up: the group moves toward the end and the open one is reopened at its new
            // index.
            if(worldPlatform.survivalConfig.eventSurvival.Down(elementEvent.survivalGroup)) {
                int idSelected = -1;
                if(elementSelected) {
                    idSelected = worldPlatform.survivalConfig.eventSurvival.groups.IndexOf(elementSelected.survivalGroup);
                }

                LoadSurvival(idSelected);
            }
        }
    }
}
