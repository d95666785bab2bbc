using UnityEngine.UI;
using TMPro;
using UnityEngine;

namespace Moba.Invetory
{
	/// <summary>
	/// Base for element class
	/// </summary>
	public class Element : MonoBehaviour
	{
		/// <summary>
		/// One entry in a weapon, ring or neck list, showing icon, required level, lock and equip
		/// state.
		/// </summary>
		public Image img;
		public TextMeshProUGUI level;
		public Selectable imgLocked;
		public GameObject equip;
		public Image i_select;
		public bool locked;

		public System.Action<Element> onSelect;

		public ItemDataStats item;
		public TypeItem type;
		public int indexItem;

		/// <summary>
		/// Initialize the element
		/// </summary>
		public void Init(ItemDataStats item, int indexItem, string tLevel, TypeItem type, System.Action<Element> onSelect)
		{
			this.item = item;
			this.indexItem = indexItem;
			this.type = type;
			this.onSelect = onSelect;
			this.level.text = tLevel;

			// Clears any equip mark, because the state is set later by the owning list's
			// UpdateState.
			Equip(false);

			switch (type)
			{
				case TypeItem.Weapon:
					// The cast in each getter must match the real type of item, or it throws
					// InvalidCastException; type and item must agree.
					WeaponItem w = GetWeapon();
					this.img.sprite = w.icon_1;
					break;

				case TypeItem.Ring:
					RingDB.RingsItem r = GetRing();
					this.img.sprite = r.icon_1;
					break;

				case TypeItem.Neck:
					NeckDB.NeckItem n = GetNeck();
					this.img.sprite = n.icon_1;
					break;
			}

			// The lists deactivate the prefab before cloning, so clones start hidden and appear
			// only once set up.
			this.gameObject.SetActive(true);
		}

		/// <summary>
		/// Gets the weapon.
		/// </summary>
		public WeaponItem GetWeapon()
		{
			return (WeaponItem)item;
		}
		public RingDB.RingsItem GetRing()
		{
			return (RingDB.RingsItem)item;
		}
		public NeckDB.NeckItem GetNeck()
		{
			return (NeckDB.NeckItem)item;
		}

		/// <summary>
		/// Updates the state.
		/// </summary>
		/// <param name="equip">Is equipped</param>
		/// <param name="unlocked">Is unlocked</param>
		public void UpdateState(bool equip, bool unlocked)
		{
			Equip(equip);
			// Unlocked is decided by the list: item level at or below hero level, so a level 5
			// item opens at hero level 5.
			imgLocked.interactable = unlocked;
			locked = !unlocked;
		}

		/// <summary>
		/// Toggle the equip flag in ui components
		/// </summary>
		/// <param name="is_equip">Is equipped</param>
		public void Equip(bool is_equip)
		{
			equip.SetActive(is_equip);
		}

		/// <summary>
		/// Select the element
		/// </summary>
		/// <param name="select"></param>
		public void Select(bool select)
		{
			i_select.gameObject.SetActive(select);
		}

		/// <summary>
		/// Button click
		/// </summary>
		public void ButtonSelect()
		{
			// Clicks on locked entries are ignored, so they can be neither previewed nor equipped.
			if (locked) return;
			if (onSelect!= null) onSelect(this);
		}
	}
}
