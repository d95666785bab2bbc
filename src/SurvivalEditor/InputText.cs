/*
 * Binds a TMP_InputField to a named public field of any object through reflection. Init shows the
 * field's current value, and each end of edit parses the text as a float and stores it cast to the
 * chosen TypeData. Unlike InputSlider, there is no range or slider. Integer types drop the
 * fraction, so 3.9 becomes 3.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SurvivalEditor {
    [RequireComponent(typeof(TMP_InputField))]
    public class InputText : MonoBehaviour {
        public TMP_InputField input;
        bool isAwake = false;

        private string nameVar;
        private TypeData typeData;

        private object obj;

        public void Init(object obj, string nameVar, TypeData typeData) {
            this.obj = obj;
            this.nameVar = nameVar;
            this.typeData = typeData;

            object value = obj.GetType().GetField(nameVar).GetValue(obj);
            if (value != null) {
                input.text = value.ToString();
            }
            // Init may run while the object is inactive and Awake hasn't fired yet, so the
            // listener is hooked here. isAwake keeps it from being added twice.
            if (!isAwake) {
                Awake();
            }
        }

        private void Awake() {
            if (isAwake) {
                return;
            }
            isAwake = true;

            input.onEndEdit.AddListener(EndChange);
        }

        private void EndChange(string arg0) {
            SetVarObj(float.Parse(input.text));
        }
        private void LoadVarObj() {
            if (obj == null) {
                return;
            }
            object value = obj.GetType().GetField(nameVar).GetValue(obj);
            if (value != null) {
                input.text = value.ToString();
            }
        }
        private void SetVarObj(float value) {
            if(obj == null) {
                return;
            }
            switch (typeData) {
                case TypeData.Int:
                    obj.GetType().GetField(nameVar).SetValue(obj, (int)(value));
                    break;
                case TypeData.Float:
                    obj.GetType().GetField(nameVar).SetValue(obj, (value));
                    break;
                case TypeData.Short:
                    obj.GetType().GetField(nameVar).SetValue(obj, (short)(value));
                    break;
            }
        }
    }
}
