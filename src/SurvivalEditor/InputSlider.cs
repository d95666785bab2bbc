/*
 * Keeps a Slider and a text field in step and writes their shared value into a named public field
 * of any object through reflection. The slider always runs from 0 to 1 and maps linearly onto min
 * to max. Text edits move the slider at end of edit, and slider drags rewrite the text in
 * LateUpdate unless the field is being edited. Every change is stored into the target field, cast
 * to the chosen TypeData.
 */
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class InputSlider : MonoBehaviour {
        public Slider slider;
        public TMP_InputField input;
        /// <summary>
        /// This is set while the text field has focus, so LateUpdate doesn't overwrite what is
        /// being typed.
        /// </summary>
        public bool isEdit = false;

        public string formatCompare = "0.00";

        public string formatInput = "0.00";

        public float min;
        public float max=1;
        bool isAwake = false;


        private CultureInfo c = CultureInfo.InvariantCulture;
        private string nameVar;
        private object obj;
        private TypeData typeData;

        public void Init(object obj,string nameVar, float min, float max, string formatInput,TypeData typeData) {
            this.obj = obj;
            this.min = min;
            this.max = max;
            this.formatInput = formatInput;
            this.nameVar = nameVar;
            this.typeData = typeData;
            LoadVarObj();
            // Init can run on an inactive object before Unity has called Awake, so the listeners
            // are hooked here. isAwake stops them from being added twice.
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
            input.onSelect.AddListener(onSelect);
            input.onDeselect.AddListener(onDeselect);
        }

        private void LoadVarObj() {
            if (obj == null) {
                return;
            }
            object value = obj.GetType().GetField(nameVar).GetValue(obj);
            if (value != null) {
                input.text = value.ToString();
                // The slider is set from the parsed text. With min 1, max 100 and a stored 50.5,
                // it lands at (50.5 - 1) / 99 = 0.5.
                slider.value = ConvertSliderValue(ValueInput);
            }
        }
        private void SetVarObj(float value) {
            if (obj == null) {
                return;
            }
            switch (typeData) {
                case TypeData.Int:
                    // Int and short casts drop the fraction toward zero, so 50.7 is stored as 50.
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


        void LateUpdate() {
            if (isEdit) {
                return;
            }
            if (ConvertSliderValue(ValueInput).ToString(formatCompare, c).Equals(ValueSlider.ToString(formatCompare,c))) {
                return;
            }
            // Reaching here means the slider has moved since the text was last written. The text
            // is regenerated from the slider's real value, and the field is then updated from that
            // text.
            input.text = ConvertRealValue(ValueSlider).ToString(formatInput);

            SetVarObj(ValueInput);
        }
        public void EndChange(string value) {
            // Typed values outside min to max give a slider value outside 0 to 1, which the Slider
            // clamps. Non-numeric text restores the text from the slider.
            float parsed;
            if (!float.TryParse(value, out parsed)) {
                input.text = ConvertRealValue(ValueSlider).ToString(formatInput);
                return;
            }
            slider.value = ConvertSliderValue(parsed);

            SetVarObj(ValueInput);
        }

        public void onSelect(string value) {
            isEdit = true;
        }
        public void onDeselect(string value) {
            isEdit = false;
        }
        public float ConvertRealValue(float sliderValue) {
            // Maps 0 to 1 onto min to max: with min 1 and max 100, a slider value of 0.5 gives 1 +
            // 99 * 0.5 = 50.5.
            return min + (max - min) * sliderValue;
        }
        public float ConvertSliderValue(float value) {
            return (value - min) / (max - min);
        }

        public float ValueInput {
            get {
                float parsed;
                if (float.TryParse(input.text, out parsed)) {
                    return parsed;
                }
                return ConvertRealValue(ValueSlider);
            }
        }

        public float ValueSlider {
            get {
                return slider.value;
            }
        }
    }
}
