/*
 * Detail panel for the selected resource pack. Select fills the name, cost, resource values and 3D
 * preview and enables the buy button. Comprar confirms the price, shows a waiting marker and sends
 * the purchase SMS. Sent_Notification handles the send result, crediting the pack on success or
 * when the QR flow in PasarelaSMS completes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TiendaDescripcionRecursos : TransitionUI
{
	public UnityEvent onCompraFinalizada;

	public PasarelaSMS pasarelaSms;

	public TiendaRecursos tiendaRecursos;

	public CameraPreviewController previewController;

	public PropiedadesRecursos propiedadesRecursos;

	public Text cost;

	public Text t_name;

	public Button b_comprar;

	public PopupCompraCUC popupCompraCUC;

	private ElementRecursos element;

	public SmsComponent smsComponent;

	public GameObject waitSMS;

	private void Start()
	{
		this.waitSMS.SetActive(false);
		this.popupCompraCUC.InitTransition(false);
		this.Clear();
	}

	public void Clear()
	{
		this.propiedadesRecursos.Clear();
		// The buy button stays disabled until Select sets an element, since Comprar reads that
		// element.
		this.b_comprar.interactable = false;
		this.cost.text = string.Empty;
		this.t_name.text = string.Empty;
	}

	public void Select(ElementRecursos element)
	{
		this.element = element;
		this.b_comprar.interactable = true;
		this.propiedadesRecursos.SetItem(element.recursosItem);
		DataResourse dataResourse = element.recursosItem.dataResourse;
		this.cost.text = dataResourse.t_cost + " cuc";
		this.t_name.text = dataResourse.name;
		this.previewController.SetItem(this.tiendaRecursos.GetRecursoIcon(dataResourse).icon_3d);
	}

	public void Init(bool show)
	{
		this.InitTransition(show);
		this.previewController.InitTransition(show);
	}

	/// <summary>
	/// Keeps the 3D preview shown and hidden together with this panel.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
		this.previewController.Show();
	}

	public override void OnHide()
	{
		base.OnHide();
		this.previewController.Hide();
	}

	public void Comprar()
	{
		this.popupCompraCUC.Show(this.element.recursosItem.dataResourse.t_cost, delegate
		{
			this.waitSMS.SetActive(true);
			this.smsComponent.SendMessgeToEtecsa(this.element.recursosItem.dataResourse.typeSms, this.element.recursosItem.dataResourse.tipoCompra);
		});
	}

	public void Sent_Notification(MessageStatus ms)
	{
		// Only RESULT_OK and RESULT_ERROR_NO_SERVICE act; every other status just reaches the line
		// that hides the waiting marker.
		Debug.Log(ms);
		switch (ms)
		{
		case MessageStatus.RESULT_OK:
			this.tiendaRecursos.ComprarRecurso();
			this.onCompraFinalizada.Invoke();
			break;
		case MessageStatus.RESULT_ERROR_GENERIC_FAILURE:
			break;
		case MessageStatus.RESULT_ERROR_NO_SERVICE:
			// With no service the purchase moves to the QR flow; only its success callback credits
			// the pack, while error and cancel do nothing.
			this.pasarelaSms.Show(this.smsComponent.GetDataPasarela(), delegate
			{
				this.tiendaRecursos.ComprarRecurso();
				this.onCompraFinalizada.Invoke();
			}, delegate
			{
			}, delegate
			{
			});
			break;
		case MessageStatus.RESULT_ERROR_RADIO_OFF:
			break;
		case MessageStatus.RESULT_ERROR_NULL_PDU:
			break;
		case MessageStatus.RESULT_USER_CANCELLED:
			break;
		}
		this.waitSMS.SetActive(false);
	}
}
