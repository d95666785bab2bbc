/*
 * Cost popup: OK runs the stored callback at most once, then hides the popup either way.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupRecargar : TransitionUI
{
	public Action action;

	public Text text_moneda;

	public void Show(int costo, Action action)
	{
		this.action = action;
		this.text_moneda.text = costo.ToString();
		this.Show();
	}

	public void ActionOK()
	{
		if (this.action != null)
		{
			this.action();
			this.action = null;
		}
		this.Hide();
	}
}
