/*
 * Confirmation panel: Mostrar shows a message and stores a callback, and OK runs that callback
 * once and then forgets it, so later presses do nothing; hiding the panel is left to the callback.
 */
using System;
using TMPro;
using UnityEngine;

public class ConfirmacionSMS : TransitionUI
{
	public PasarelaSMS pasarelaSMS;

	private Action action;

	public TextMeshProUGUI text;

	public void Mostrar(string texto, Action action)
	{
		this.Show();
		this.action = action;
		this.text.text = texto;
	}

	public void ButtonOK()
	{
		if (this.action != null)
		{
			this.action();
			this.action = null;
		}
	}
}
