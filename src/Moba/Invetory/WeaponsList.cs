using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Moba.Invetory
{
	/// <summary>
	/// Behaviour of the list that contains the weapons
	/// for an specific character
	/// </summary>
	public class WeaponsList : MonoBehaviour {
		public PanelInventory panelInventory;
		public Element elementPrefab;
		public Element elementSelect;
		public Transform container;
		public List<Element> list;
		private NetObserver localHero;
		public ItemsSetting itemsSetting;

		/// <summary>
		/// Shows the weapons of the current character
		/// </summary>
		/// <param name="localHero">Local hero.</param>
		public void Show(NetObserver localHero)
		{
			this.localHero = localHero;
			gameObject.SetActive(true);
			UnselectPreview();
			// Entries and event handlers are created only on the first Show, so showing the tab
			// again adds no duplicates.
			if (list.Count == 0) {
				Rebuild();
				localHero.eventLevelUp += HeroLevelUp;
				localHero.eventDataStatusUpdated += DataStatusUpdated;
			}

			UpdateState();
		}

		private void DataStatusUpdated (DataStatus obj)
		{
			UpdateState();
		}

		private void HeroLevelUp(int level)
		{
			UpdateState();
		}

		/// <summary>
		/// Unselect item
		/// </summary>
		void UnselectPreview()
		{
			if (elementSelect)
			{
				elementSelect.Select(false);
				elementSelect = null;
			}
		}

		void Rebuild()
		{
			elementPrefab.gameObject.SetActive(false);
			// The list holds only the hero whose index is in ds on the first build; First throws
			// if no entry matches it.
			DataWeapons weaponsSetting = itemsSetting.weapons.First(e => e.idHero == localHero.ds.index_hero);
			if (weaponsSetting != null ) {
				// The array index becomes indexItem and is compared with ds.weaponEquip.
				for (int i = 0; i < weaponsSetting.weapons.weapons.Length; i++) {
					CreateItem(weaponsSetting.weapons.weapons[i], i);
				}
			}
		}

		void UpdateState()
		{
			foreach (var item in list) {
				// Equipped when the index matches weaponEquip; usable when the weapon level is at
				// or below the hero level.
				item.UpdateState(item.indexItem == localHero.ds.weaponEquip,
					item.GetWeapon().level <= localHero.level);
			}
		}

		/// <summary>
		/// Add a element otpion to the scroll-list
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		public void CreateItem(WeaponItem item, int index)
		{
			Element element = Instantiate(elementPrefab, container);
			element.Init(item, index, item.level.ToString(), TypeItem.Weapon, OnSelect);
			list.Add(element);
		}


		

		public void OnSelect(Element element)
		{ 
			//Deselects the reference if is diferent
			if (element != elementSelect) {
				UnselectPreview();
				element.Select(true);
				elementSelect = element;

				if (panelInventory.onItemSelect != null)
					panelInventory.onItemSelect();
			} else {
				// Only the first argument carries the weapon index; the others are -1.
				localHero.EquipItems(element.indexItem,-1,-1,-1);
				UpdateState();
			}


		}

		/// <summary>
		/// Hide
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
			UnselectPreview();
		}
	}

}
