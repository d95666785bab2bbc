/*
 * Shows one status row: a current value and a preview value, both formatted with the same format
 * string. The preview is coloured by how it compares with the current value, using a tolerance.
 */
using System;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Moba
{
    public class ValueStatus : MonoBehaviour
    {
		public TextMeshProUGUI t_value;
		public TextMeshProUGUI t_equip;
		public float value;
		public float valueEquip;


		[Header("Colors")]
		public Color none;
		public Color plus;
		public Color minus;

		private string format = "0.00";
		private float TOLERANCE = 0.001f;
		public void Init(string topic, float value, string format = "0.00", float TOLERANCE = 0.001f)
		{
			// The GameObject is renamed to the row's label; no label text is written.
			name = topic;
			this.TOLERANCE = TOLERANCE;
			this.format = format;
			this.value = value;
			LoadValue();

			// The previous valueEquip is re-coloured against the new value.
			LoadPlus();
		}

		public void Plus(float valuePlus)
		{
			this.valueEquip = valuePlus;
			LoadPlus();
		}

		private void LoadValue()
		{
			t_value.text = value.ToString(format);
		}

		public void LoadPlus()
		{
			if (!t_equip) { return; }

			t_equip.text = valueEquip.ToString(format);

			// Differences smaller than TOLERANCE count as equal. For example, value 10 with
			// preview 12 uses plus, and 10.0005 uses none.
			if (Math.Abs(valueEquip - value) < TOLERANCE)
			{
				t_equip.color = none;
			}
			else
			{
				if (valueEquip > value)
				{
					t_equip.color = plus;
				}
				else
				{
					t_equip.color = minus;
				}
			}
		}


    }
}
