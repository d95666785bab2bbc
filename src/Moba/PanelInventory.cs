/*
 * Switches the inventory between three tabs: weapons, rings and necks. Each Show method disables
 * its own tab button and scales it to sizeSelect, shrinks the other two buttons to sizeUnselect,
 * and sets the heading text. It then shows its list for the controller's local observer, hides the
 * other two lists and raises onItemSelect.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Moba
{
	public class PanelInventory : MonoBehaviour
	{
		NetObserver localObserver;
		public InventoryController inventoryController;
		public TextMeshProUGUI topic;
		public Button b_weapon;
		public Button b_neck;
		public Button b_ring;
		public Invetory.WeaponsList weaponsList;
		public Invetory.RingsList ringsList;
		public Invetory.NecksList necksList;

		/// <summary>
		/// Raised on every tab switch, and by each list when a different Element becomes selected.
		/// </summary>
		public System.Action onItemSelect;
		bool inited;

		public float sizeSelect = 1.0f;
		public float sizeUnselect = 0.5f;

		/// <summary>
		/// Initialize the panel
		/// </summary>
		public void Init()
		{
			// Only the first Init opens the weapons tab; later calls keep whichever tab was last
			// shown.
			if (!inited) {
				ShowWeapons();
				inited = true;
			}
		}

		/// <summary>
		/// Shows the weapons of the current character
		/// </summary>
		public void ShowWeapons()
		{
			// The active tab's button is made non-interactive, so clicking it again does nothing.
			b_weapon.interactable = false;
			b_neck.interactable = true;
			b_ring.interactable = true;

			b_weapon.transform.localScale = Vector3.one * sizeSelect;
			b_neck.transform.localScale = Vector3.one * sizeUnselect;
			b_ring.transform.localScale = Vector3.one * sizeUnselect;

			topic.text = "Armas";
			weaponsList.Show(inventoryController.localObserver);
			ringsList.Hide();
			necksList.Hide();

			if (onItemSelect != null)
				onItemSelect();
		}

		/// <summary>
		/// Shows the neck that could be equipped
		/// </summary>
		public void ShowNeck()
		{
			b_neck.interactable = false;
			b_weapon.interactable = true;
			b_ring.interactable = true;

			b_neck.transform.localScale = Vector3.one * sizeSelect;
			b_ring.transform.localScale = Vector3.one * sizeUnselect;
			b_weapon.transform.localScale = Vector3.one * sizeUnselect;


			topic.text = "Collares";
			necksList.Show(inventoryController.localObserver);
			weaponsList.Hide();
			ringsList.Hide();

			if (onItemSelect != null)
				onItemSelect();
		}

		/// <summary>
		/// Show the rings that could be equipped
		/// </summary>
		public void ShowRing()
		{
			b_ring.interactable = false;
			b_weapon.interactable = true;
			b_neck.interactable = true;

			b_ring.transform.localScale = Vector3.one * sizeSelect;
			b_neck.transform.localScale = Vector3.one * sizeUnselect;
			b_weapon.transform.localScale = Vector3.one * sizeUnselect;

			topic.text = "Anillos";
			ringsList.Show(inventoryController.localObserver);
			weaponsList.Hide();
			necksList.Hide();

			if (onItemSelect != null)
				onItemSelect();
		}
	}
}
