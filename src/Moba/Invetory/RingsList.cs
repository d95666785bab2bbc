/*
 * Lists every ring from the shared ring settings as selectable Elements. The Elements are built on
 * the first Show and refreshed whenever the local hero levels up or its status data changes. A
 * ring counts as equipped when its index matches either ring slot, and it is unlocked once the
 * hero's level reaches the ring's level. A first click on an Element selects it and notifies the
 * inventory panel; a second click on the already selected Element equips it into the slot chosen
 * by its ringRight flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Moba.Invetory
{
	/// <summary>
	/// Behaviour of the list that contains the rings
	/// </summary>
	public class RingsList : MonoBehaviour {
		public PanelInventory panelInventory;
		public Element elementPrefab;
		public Element elementSelect;
		public Transform container;
		public List<Element> list;
		private NetObserver localHero;
		public ItemsSetting itemsSetting;

		/// <summary>
		/// Shows the items of the current character
		/// </summary>
		/// <param name="localHero">Local hero.</param>
		public void Show(NetObserver localHero)
		{
			this.localHero = localHero;
			gameObject.SetActive(true);
			UnselectPreview();
			// An empty list means the Elements were never built, so the hero events are hooked
			// only at that point; later Show calls reuse the existing Elements.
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
			// The prefab is kept as an inactive template; Element.Init activates each clone.
			elementPrefab.gameObject.SetActive(false);

			RingsSetting weaponsSetting = itemsSetting.rings;
			if (weaponsSetting != null )
			{
				for (int i = 0; i < weaponsSetting.rings.Length; i++) {
					CreateItem(weaponsSetting.rings[i], i);
				}
			}
		}

		void UpdateState()
		{
			foreach (var item in list) {
				item.UpdateState(item.indexItem == localHero.ds.ring1Equip || item.indexItem == localHero.ds.ring2Equip ,
					item.GetRing().level <= localHero.level);
			}
		}

		/// <summary>
		/// Add a element otpion to the scroll-list
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		public void CreateItem(RingDB.RingsItem item, int index)
		{
			Element element = Instantiate(elementPrefab, container);
			element.Init(item, index, item.level.ToString(), TypeItem.Ring, OnSelect);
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
				if (element.GetRing().ringRight) {
					localHero.EquipItems( -1,-1, element.indexItem, -1);
				} else {
					localHero.EquipItems( -1,-1, -1, element.indexItem);
				}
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
