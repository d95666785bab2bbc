/*
 * Wraps the inventory window: the Animator bool "show" both plays its open and close animation and
 * is read back as the record of whether it is open.
 */
using UnityEngine;
using UnityEngine.UI;  

namespace Moba
{
	public class ContainerInventory : MonoBehaviour
	{
		public Animator anim;
		public PanelInventory panelInventory;
		public PanelStatus panelStatus;

		public bool IsShowing  {
			get {
				return anim.GetBool("show");
			}
		}

		/// <summary>
		/// Shows the user status
		/// </summary> 
		public void Show()
		{
			anim.SetBool("show", true);
			panelInventory.Init();
			panelStatus.Init();
		}

		/// <summary>
		/// Hide
		/// </summary>
		public void Hide()
		{
			anim.SetBool("show", false);
		}
	}
}
