using System;

/// <summary>
/// Confirma una compra en CUC: muestra el precio y al aceptar ejecuta la accion (ActionOK).
/// </summary>
public class PopupCompraCUC : PopupRecargar
{
	public void Show(string costo, Action action)
	{
		this.action = action;
		this.text_moneda.text = costo + " cuc";
		this.Show();
	}
}
