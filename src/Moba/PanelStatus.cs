/*
 * Fills the inventory status panel. UpdateValue writes life, energy, and base-plus-equipped attack
 * and defence into six ValueStatus rows. UpdateItemsSelected then works out a preview: base stats
 * plus either the item currently selected in each inventory list or the item already equipped.
 * That preview goes to the same rows through UpdateValuePlus. The rows colour the preview against
 * the current value, and the preview reruns on every item selection.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Moba
{
    public class PanelStatus : MonoBehaviour
    {

		public InventoryController inventoryController;
		public PanelInventory panelInventory;

		public ValueStatus[] stats;

		
		public void Init()
		{
			// Removing the handler before adding it keeps repeated Init calls from subscribing
			// twice.
			panelInventory.onItemSelect -= UpdateItemsSelected;
			panelInventory.onItemSelect += UpdateItemsSelected;
		}

		public void UpdateValue()
		{
			DataStatus data = inventoryController.localObserver.ds;

			// hitPoint is treated as a percentage of maxHitPoint. For example, max 800 at 50 shows
			// 400.
			stats[0].Init("Vida", (int)((data.maxHitPoint * data.hitPoint) / 100f), "0", 0.001f);
			stats[1].Init("Energía", (int)((data.maxEnergyPoint * data.energyPoint) / 100f), "0", 0.001f);
			WeaponItem[] w = inventoryController.localObserver.Weapons();
			NeckDB.NeckItem[] n = inventoryController.localObserver.Necks();
			RingDB.RingsItem[] r = inventoryController.localObserver.Rings();

			NeckDB.NeckItem equipedNeck = null;
			// An equip index below zero means the slot is empty. The weapon index below has no
			// such check, so an equipped weapon is required.
			if (data.neckEquip >= 0)
			{
				equipedNeck = n[data.neckEquip];
			}

			
			// ring2Equip feeds the right-ring argument and ring1Equip the left-ring argument of
			// GetStatsItemsEquipped.
			RingDB.RingsItem equipedR = null;
			if (data.ring2Equip >= 0)
			{
				equipedR = r[data.ring2Equip];
			}

			RingDB.RingsItem equipedL = null;
			if (data.ring1Equip >= 0)
			{
				equipedL = r[data.ring1Equip];
			}
			
			WeaponItem equipedWeapon = w[data.weaponEquip];

			StatsItemsEquipped sie = Inventory.GetStatsItemsEquipped(equipedNeck, equipedR, equipedL, equipedWeapon);

			stats[2].Init("Ataque Físico", (int)(data.phyAtk + sie.phyAtk), "0", 0.001f);
			stats[3].Init("Ataque Mágico", (int)(data.magAtk + sie.magAtk), "0", 0.001f);
			stats[4].Init("Defensa Físico", (int)(data.phyDef + sie.phyDef), "0", 0.001f);
			stats[5].Init("Defensa Mágico", (int)(data.magDef + sie.magDef), "0", 0.001f);

			UpdateItemsSelected();
		}

		public void UpdateItemsSelected()
		{
			DataStatus data = inventoryController.localObserver.ds;
			WeaponItem[] w = inventoryController.localObserver.Weapons();
			NeckDB.NeckItem[] n = inventoryController.localObserver.Necks();
			RingDB.RingsItem[] r = inventoryController.localObserver.Rings();
			StatsItemsEquipped plus = new StatsItemsEquipped();

			// The base stats are wrapped as an item so the preview total starts from the hero's
			// own values.
			ItemDataStats statsU = new ItemDataStats();
			statsU.phyAtk = data.phyAtk;
			statsU.magAtk = data.magAtk;
			statsU.phyDef = data.phyDef;
			statsU.magDef = data.magDef;
			plus.Add(statsU);

			if (panelInventory.necksList.elementSelect)
			{
				plus.Add(panelInventory.necksList.elementSelect.item);
			}
			else if (data.neckEquip >= 0)
			{
				plus.Add(n[data.neckEquip]);
			}
			
			// A selected ring counts together with one equipped ring. The selected ring's
			// ringRight flag picks ring2Equip when set and ring1Equip otherwise. With no
			// selection, both equipped rings count.
			if (panelInventory.ringsList.elementSelect)
			{
				RingDB.RingsItem rs2 = panelInventory.ringsList.elementSelect.GetRing();

				plus.Add(panelInventory.ringsList.elementSelect.item);
				if (rs2.ringRight)
				{
					if (data.ring2Equip >= 0)
					{
						plus.Add(r[data.ring2Equip]);
					}
				}
				else
				{
					if (data.ring1Equip >= 0)
					{
						plus.Add(r[data.ring1Equip]);
					}
				}
			}
			else
			{
				if (data.ring1Equip >= 0)
				{
					plus.Add(r[data.ring1Equip]);
				}
				if (data.ring2Equip >= 0)
				{
					plus.Add(r[data.ring2Equip]);
				}
			}


			if (panelInventory.weaponsList.elementSelect)
			{
				plus.Add(panelInventory.weaponsList.elementSelect.item);
			}
			else
			{
				plus.Add(w[data.weaponEquip]);
			}

			UpdateValuePlus(plus);
		}

		/// <summary>
		/// Only rows 2–5 (attack and defence) get a preview; life and energy rows keep whatever
		/// preview value they already had.
		/// </summary>
		public void UpdateValuePlus(StatsItemsEquipped plus)
		{
			stats[2].Plus((int)plus.phyAtk);
			stats[3].Plus((int)plus.magAtk);
			stats[4].Plus((int)plus.phyDef);
			stats[5].Plus((int)plus.magDef);
		}
    }
}
