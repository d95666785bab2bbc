/*
 * Row for one event group in the survival config. It shows the group's position, name and start
 * delay, and it writes edits back into the shared GroupInstanceSetting. Remove, Open, Up and Down
 * forward to ListSurvivalEvents, which calls StateOpen and UpdateState to refresh the row.
 */
using Survival;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class ElementEvent : MonoBehaviour {
        public ListSurvivalEvents listSurvivalEvents;
        public TextMeshProUGUI t_number;
        public TMP_InputField i_name;
        public TMP_InputField i_delayStart;
        public GroupInstanceSetting survivalGroup;
        public int index;
        public Button b_remove;

        [Header("Open")]
        public bool opened;
        public Image i_open;
        public Sprite[] icons;
        public Color[] colorsOpen;

        [Header("Orden")]
        public Button up;
        public Button down;

        public void Init(int index, GroupInstanceSetting survivalGroup) {
            StateOpen(false);
            // Down's state uses the list count before this row is added; the list re-runs
            // UpdateState on every row afterwards.
            UpdateState(index);

            this.survivalGroup = survivalGroup;
            gameObject.SetActive(true);

            string number = survivalGroup.name;
            i_name.text = number;
            // The GameObject is renamed to the group name as well.
            name = number;

            i_delayStart.text = survivalGroup.delayStart.ToString();

            i_name.onValueChanged.AddListener(OnNameChanged);
            i_delayStart.onValueChanged.AddListener(OnDelayStartChanged);
        }

        private void OnNameChanged(string value) {
            survivalGroup.name = value;
        }

        private void OnDelayStartChanged(string value) {
            // int.TryParse runs on every keystroke.
            if (int.TryParse(value, out int delay)) {
                // Non-integer text leaves the previous delayStart unchanged.
                survivalGroup.delayStart = delay;
            }
        }

        public void Remove() {
            listSurvivalEvents.Remove(this, true);
        }

        public void StateOpen(bool opened) {
            // An opened row cannot be removed; icons and colorsOpen use index 0 for opened and 1
            // for closed.
            b_remove.interactable = !opened;
            this.opened = opened;
            this.i_open.sprite = icons[(opened) ? 0 : 1];
            this.i_open.color = colorsOpen[(opened) ? 0 : 1];
        }

        public void Open() {
            listSurvivalEvents.Open(this);
        }

        public void Up() {
            listSurvivalEvents.Up(this);
        }

        public void Down() {
            listSurvivalEvents.Down(this);
        }

        public void UpdateState(int index) {
            this.index = index;
            // Numbering shown starts at one: index 0 displays "(1)" and disables Up; the last
            // index disables Down.
            this.t_number.text = "(" + (index + 1) + ")";
            up.interactable = !(index == 0);
            down.interactable = !(index == listSurvivalEvents.list.Count - 1);
        }
    }
}
