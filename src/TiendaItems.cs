/*
 * Item shop for weapons, rings and necks. Reload destroys the current list elements, rebuilds
 * entries from the offer stored in the user data, pads them to nine slots and clears the
 * description. Recargar draws a new random offer from unowned items near the user's level, stores
 * it and reloads. Buying charges the selected item's price, records it in the user's owned lists,
 * removes it from the offer and reloads this shop and the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemItem
{
	public string name;

	/// <summary>
	/// Index into the ring, neck or hero weapon list chosen by type; empty slots use 0 and have a
	/// null dataItem.
	/// </summary>
	public int index;

	public TypeItem type;

	public ElementItems element;

	public DataOfertaItem dataItem;
}

public class TiendaItems : TransitionUI
{
	public HeroDB heroDB;

	public TiendaInventario tiendaInventario;

	public TiendaDescripcionItems tiendaDescripcionItems;

	public ElementItems element_prefab;

	public RectTransform content;

	public List<ItemItem> items;

	public ElementItems elementSelect;

	/// <summary>
	/// Width of the level window for new offers: with user level 12 and a width of 5, items of
	/// level 7 to 12 qualify.
	/// </summary>
	public int rangoLevel = 5;

	/// <summary>
	/// Upper bounds on how many rings, necks and weapons one Recargar draws.
	/// </summary>
	public int maxRing = 1;

	public int maxNeck = 1;

	public int maxWeapons = 3;

	private void Start()
	{
		this.element_prefab.gameObject.SetActive(false);
		this.Reload();
	}

	public void Reload()
	{
		// Old elements are destroyed first because ClearElements walks the same items list that
		// LoadItems refills.
		this.ClearElements();
		this.LoadItems();
		this.GenerateItems();
		this.tiendaDescripcionItems.Clear();
	}

	public void ClearElements()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i] != null)
			{
				UnityEngine.Object.Destroy(this.items[i].element.gameObject);
			}
		}
		this.items.Clear();
	}

	public void LoadItems()
	{
		DataTienda dataTienda = DataStore1.dataUser.dataTienda;
		int num = 0;
		List<DataOfertaItem> oferta = dataTienda.GetOferta();
		for (int i = 0; i < oferta.Count; i++)
		{
			switch (oferta[i].type)
			{
			case TypeItem.Weapon:
				this.items.Add(new ItemItem
				{
					name = "Weapon",
					index = oferta[i].index_item,
					type = TypeItem.Weapon,
					dataItem = oferta[i]
				});
				num++;
				break;
			case TypeItem.Ring:
				this.items.Add(new ItemItem
				{
					name = "Ring",
					index = oferta[i].index_item,
					type = TypeItem.Ring,
					dataItem = oferta[i]
				});
				num++;
				break;
			case TypeItem.Neck:
				this.items.Add(new ItemItem
				{
					name = "Neck",
					index = oferta[i].index_item,
					type = TypeItem.Neck,
					dataItem = oferta[i]
				});
				num++;
				break;
			}
		}
		// Fills the remaining slots up to nine with empty entries: 5 offers get 4 empty slots, and
		// 9 or more get none.
		for (int j = num; j < 9; j++)
		{
			this.items.Add(new ItemItem
			{
				name = "None",
				index = 0,
				type = TypeItem.None,
				dataItem = null
			});
		}
	}

	public void Recargar()
	{
		int userLevel = DataStore1.dataUser.UserLevel;
		List<DataOfertaItem> list = new List<DataOfertaItem>();
		List<int> list2 = new List<int>();
		for (int i = 0; i < this.heroDB.ringDB.ringsList.Length; i++)
		{
			// Collects the indices of rings whose level lies in the window from userLevel -
			// rangoLevel to userLevel.
			if (this.heroDB.ringDB.ringsList[i].level >= userLevel - this.rangoLevel && this.heroDB.ringDB.ringsList[i].level <= userLevel)
			{
				list2.Add(i);
			}
		}
		List<int> list3 = new List<int>();
		for (int j = 0; j < this.heroDB.neckDB.neckList.Length; j++)
		{
			if (this.heroDB.neckDB.neckList[j].level >= userLevel - this.rangoLevel && this.heroDB.neckDB.neckList[j].level <= userLevel)
			{
				list3.Add(j);
			}
		}
		List<int[]> list4 = new List<int[]>();
		List<HeroDB.HeroSetting> hero = this.heroDB.hero;
		for (int k = 0; k < hero.Count; k++)
		{
			WeaponItem[] weaponList = hero[k].weaponDB.weaponList;
			for (int l = 0; l < weaponList.Length; l++)
			{
				if (weaponList[l].level >= userLevel - this.rangoLevel && weaponList[l].level <= userLevel)
				{
					// Weapons are kept as pairs of hero id and index in that hero's weapon list.
					list4.Add(new int[]
					{
						hero[k].idHero,
						l
					});
				}
			}
		}
		int num = 0;
		int num2 = 0;
		// Draws up to the smaller of the pool size and maxRing rings without replacement; num
		// counts draws and ends the loop, while num2 is lowered and raised each pass and stays 0.
		// A drawn ring the user already owns is dropped, not replaced, so with 4 rings in the
		// window and maxRing 1 one ring is drawn, and if it is owned none is offered.
		while (num2 < ((list2.Count <= this.maxRing) ? list2.Count : this.maxRing))
		{
			num++;
			int index = UnityEngine.Random.Range(0, list2.Count);
			int num3 = list2[index];
			list2.RemoveAt(index);
			num2--;
			if (!DataStore1.dataUser.HasRing(num3))
			{
				list.Add(new DataOfertaItem
				{
					index_item = num3,
					type = TypeItem.Ring
				});
			}
			if (num >= this.maxRing || list2.Count == 0)
			{
				break;
			}
			num2++;
		}
		int num4 = 0;
		int num5 = 0;
		// Same draw for necks, bounded by maxNeck.
		while (num5 < ((list3.Count <= this.maxNeck) ? list3.Count : this.maxNeck))
		{
			num4++;
			int index2 = UnityEngine.Random.Range(0, list3.Count);
			int num6 = list3[index2];
			list3.RemoveAt(index2);
			num5--;
			if (!DataStore1.dataUser.HasNeck(num6))
			{
				list.Add(new DataOfertaItem
				{
					index_item = num6,
					type = TypeItem.Neck
				});
			}
			if (num4 >= this.maxNeck || list3.Count == 0)
			{
				break;
			}
			num5++;
		}
		int num7 = 0;
		int num8 = 0;
		// Same draw for weapons: maxWeapons 3 with 7 eligible weapons gives three draws, and any
		// owned weapon among them is left out.
		while (num8 < ((list4.Count <= this.maxWeapons) ? list4.Count : this.maxWeapons))
		{
			num7++;
			int index3 = UnityEngine.Random.Range(0, list4.Count);
			int[] array = list4[index3];
			list4.RemoveAt(index3);
			num8--;
			if (!DataStore1.dataUser.HasWeapon(array[0], array[1]))
			{
				list.Add(new DataOfertaWeapon
				{
					index_hero = array[0],
					index_item = array[1],
					type = TypeItem.Weapon
				});
			}
			if (num7 == this.maxWeapons || list4.Count == 0)
			{
				break;
			}
			num8++;
		}
		// The new offer replaces the stored one and is saved before Reload reads it back; the
		// selection is dropped because Reload destroyed its element.
		DataTienda dataTienda = new DataTienda();
		dataTienda.SetOferta(list);
		DataStore1.dataUser.dataTienda = dataTienda;
		DataStore1.SaveDataUser();
		this.Reload();
		this.elementSelect = null;
	}

	public void GenerateItems()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			this.CreateItem(this.items[i]);
		}
	}

	public void CreateItem(ItemItem item)
	{
		item.element = UnityEngine.Object.Instantiate<ElementItems>(this.element_prefab, this.content);
		item.element.gameObject.SetActive(true);
		item.element.Select(false);
		item.element.Init(item, this);
	}

	public void SelectElement(ElementItems element)
	{
		// Reselecting the current element does nothing; otherwise the previous highlight is
		// cleared first.
		if (this.elementSelect == element)
		{
			return;
		}
		if (this.elementSelect)
		{
			this.elementSelect.Select(false);
		}
		this.elementSelect = element;
		element.Select(true);
		this.tiendaDescripcionItems.Select(element);
	}

	public void ComprarItemSelect()
	{
		if (this.elementSelect)
		{
			// Cobrar deducts the price only when HasMoneyForPay holds.
			this.Cobrar();
			switch (this.elementSelect.itemItem.type)
			{
			case TypeItem.Weapon:
			{
				int index_hero = (this.elementSelect.itemItem.dataItem as DataOfertaWeapon).index_hero;
				// The first weapon bought for a hero creates that hero's DataWeaponHero entry, so
				// GetWeaponPay finds it on the next step.
				if (DataStore1.dataUser.GetWeaponPay(index_hero) == null)
				{
					DataStore1.dataUser.data_weapon_pay.Add(new DataWeaponHero
					{
						name_hero = this.heroDB.AllHero[index_hero].heroName,
						index_hero = index_hero,
						weapon_pay = new List<DataWeapon>()
					});
				}
				DataStore1.dataUser.GetWeaponPay(index_hero).weapon_pay.Add(new DataWeapon
				{
					index_weapon = this.elementSelect.itemItem.dataItem.index_item
				});
				DataStore1.SaveDataUser();
				break;
			}
			case TypeItem.Ring:
				DataStore1.dataUser.data_ring_pay.Add(new DataRing
				{
					index_ring = this.elementSelect.itemItem.dataItem.index_item
				});
				DataStore1.SaveDataUser();
				break;
			case TypeItem.Neck:
				DataStore1.dataUser.data_neck_pay.Add(new DataNeck
				{
					index_neck = this.elementSelect.itemItem.dataItem.index_item
				});
				DataStore1.SaveDataUser();
				break;
			}
			// The bought item leaves the offer, and both lists are rebuilt so the inventory shows
			// it and the shop no longer does.
			DataStore1.dataUser.dataTienda.RemoveOferta(this.elementSelect.itemItem.dataItem);
			DataStore1.SaveDataUser();
			this.tiendaInventario.Reload();
			this.Reload();
		}
	}

	public void Cobrar()
	{
		if (this.HasMoneyForPay())
		{
			DataStore1.dataUser.recursos.monedas -= this.PriceItemSlect();
			DataStore1.SaveDataUser();
			HeroLocalView.UpdateState();
		}
	}

	public int PriceItemSlect()
	{
		// Requires a selected element; the weapon case reads hero and weapon index from
		// DataOfertaWeapon, and empty slots cost 0.
		ItemItem itemItem = this.elementSelect.itemItem;
		switch (itemItem.type)
		{
		case TypeItem.Weapon:
		{
			int index_hero = (itemItem.dataItem as DataOfertaWeapon).index_hero;
			DataOfertaWeapon dataOfertaWeapon = itemItem.dataItem as DataOfertaWeapon;
			WeaponItem weaponItem = this.heroDB.AllHero[index_hero].weaponDB.weaponList[dataOfertaWeapon.index_item];
			return weaponItem.Price();
		}
		case TypeItem.Ring:
		{
			DataOfertaItem dataOfertaItem = itemItem.dataItem;
			RingDB.RingsItem ringsItem = this.heroDB.ringDB.ringsList[dataOfertaItem.index_item];
			return ringsItem.Price();
		}
		case TypeItem.Neck:
		{
			DataOfertaItem dataOfertaItem = itemItem.dataItem;
			NeckDB.NeckItem neckItem = this.heroDB.neckDB.neckList[dataOfertaItem.index_item];
			return neckItem.Price();
		}
		default:
			return 0;
		}
	}

	public bool HasMoneyForPay()
	{
		// Checks the selection first, since PriceItemSlect reads it without a null check.
		return !(this.elementSelect == null) && DataStore1.dataUser.recursos.monedas >= this.PriceItemSlect();
	}
}
