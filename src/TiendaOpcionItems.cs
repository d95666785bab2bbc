/*
 * Reload control for the item shop: once a second it updates the shop timer and shows either the
 * free-reload countdown with the diamond icon or that the free reload is ready; Recargar reloads
 * for free when ready, otherwise only after a confirmed payment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TiendaOpcionItems : MonoBehaviour
{
	public TiendaItems tiendaItems;

	public Text text;

	public Button b_reset;

	public Text t_b_reset;

	public Image icon_diamante;

	public PopupRecargar popupRecargar;

	private void Start()
	{
		popupRecargar.InitTransition(false);
		base.InvokeRepeating("SecondUpdate", 0f, 1f);
	}

	private void SecondUpdate()
	{
		DataStore1.dataUser.dataTienda.UpdateManul();
		if (!DataStore1.dataUser.dataTienda.completado)
		{
			this.b_reset.interactable = this.CanPay();
			this.t_b_reset.text = "Recargar  ";
			this.icon_diamante.gameObject.SetActive(true);
			// One second is added to the remaining cooldown, so 89.4 s becomes 90.4 s and shows
			// 01:30; only minutes and seconds are shown, so a total of 3725 s shows 02:05.
			double num = DataStore1.dataUser.dataTienda.CoolDown() + 1.0;
			TimeSpan timeSpan = TimeSpan.FromSeconds(num);
			this.text.text = string.Format("Recarga gratis \n en {0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			this.b_reset.interactable = true;
			this.t_b_reset.text = "Recargar";
			this.icon_diamante.gameObject.SetActive(false);
			this.text.text = "Recarga gratis \n lista";
		}
	}

	public bool CanPay()
	{
		return (int)DataStore1.dataUser.recursos.monedas >= this.Cost();
	}

	public int Cost()
	{
		// Ten coins per user level plus a tenth of current coins, truncated: level 4 with 250
		// coins costs 40 + 25 = 65.
		return 10 * DataStore1.dataUser.UserLevel + (int)((int)DataStore1.dataUser.recursos.monedas * 0.1f);
	}

	public void Recargar()
	{
		if (DataStore1.dataUser.dataTienda.completado)
		{
			this.tiendaItems.Recargar();
		}
		else if (this.CanPay())
		{
			this.popupRecargar.Show(this.Cost(), delegate
			{
				// Coins are checked again on OK, since they can change while the popup is open.
				if (this.CanPay())
				{
					DataStore1.dataUser.recursos.monedas -= this.Cost();
					DataStore1.SaveDataUser();
					HeroLocalView.UpdateState();
					this.tiendaItems.Recargar();
				}
			});
		}
	}
}
