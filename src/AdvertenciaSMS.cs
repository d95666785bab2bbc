/*
 * Warning panel whose back button makes PasarelaSMS hide it and cancel the pending purchase.
 */
using UnityEngine;

public class AdvertenciaSMS : TransitionUI
{
	public PasarelaSMS pasarelaSMS;

	public void ButtonBack()
	{
		this.pasarelaSMS.ButtonBackAdvertencia();
	}
}
