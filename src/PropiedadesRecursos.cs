/*
 * Fills the coin, diamond and meat labels for the selected resource pack. Clear blanks all three,
 * SetItem stores the item, and UpdateState writes only the values that the pack's type includes,
 * leaving the other labels empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropiedadesRecursos : MonoBehaviour
{
	public Text coint;

	public Text diamantes;

	public Text carne;

	private RecursosItem item;

	public void Clear()
	{
		this.item = null;
		this.UpdateState();
	}

	public void SetItem(RecursosItem item)
	{
		this.item = item;
		this.UpdateState();
	}

	private void UpdateState()
	{
		if (this.item == null)
		{
			this.coint.text = string.Empty;
			this.diamantes.text = string.Empty;
			this.carne.text = string.Empty;
		}
		else
		{
			// Each case name lists the resources it shows: Coint_Carne with value_coint 500 and
			// value_carne 20 shows "500" and "20" and a blank diamond label. A type matched by no
			// case leaves all three labels as they were.
			switch (this.item.dataResourse.type)
			{
			case TypeResourse.Carne:
				this.coint.text = string.Empty;
				this.diamantes.text = string.Empty;
				// Appending string.Empty turns the int into text, so 20 becomes "20".
				this.carne.text = this.item.dataResourse.value_carne + string.Empty;
				break;
			case TypeResourse.Coint:
				this.coint.text = this.item.dataResourse.value_coint + string.Empty;
				this.diamantes.text = string.Empty;
				this.carne.text = string.Empty;
				break;
			case TypeResourse.Coint_Carne:
				this.coint.text = this.item.dataResourse.value_coint + string.Empty;
				this.diamantes.text = string.Empty;
				this.carne.text = this.item.dataResourse.value_carne + string.Empty;
				break;
			case TypeResourse.Diamantes:
				this.coint.text = string.Empty;
				this.diamantes.text = this.item.dataResourse.value_diamante + string.Empty;
				this.carne.text = string.Empty;
				break;
			case TypeResourse.Diamantes_Carne:
				this.coint.text = string.Empty;
				this.diamantes.text = this.item.dataResourse.value_diamante + string.Empty;
				this.carne.text = this.item.dataResourse.value_carne + string.Empty;
				break;
			case TypeResourse.Coint_Diamantes:
				this.coint.text = this.item.dataResourse.value_coint + string.Empty;
				this.diamantes.text = this.item.dataResourse.value_diamante + string.Empty;
				this.carne.text = string.Empty;
				break;
			case TypeResourse.Coint_Diamantes_Carne:
				this.coint.text = this.item.dataResourse.value_coint + string.Empty;
				this.diamantes.text = this.item.dataResourse.value_diamante + string.Empty;
				this.carne.text = this.item.dataResourse.value_carne + string.Empty;
				break;
			}
		}
	}
}
