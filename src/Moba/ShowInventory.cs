/*
 * Drives the inventory toggle button. Its Animator's "show" bool is set to the opposite of the
 * inventory's open state, and both Show and Hide also clear the level-up glow.
 */
using UnityEngine;

namespace Moba
{
    /// <summary>
    /// Behaviour of the inventory button
    /// </summary>
    public class ShowInventory : MonoBehaviour
    {
        public Animator anim;
        public InventoryController inventoryController;
        public GameMenu gameMenu;
        public GameObject glow;

        void Start()
        {
            glow.SetActive(false);
            // Opening the game menu while the inventory is open closes the inventory first.
            gameMenu.onShow += show =>
            {
                if (inventoryController.IsShowing && show)
                    Hide();
            };
        }

        public void Show()
        {
            anim.SetBool("show", false);
            inventoryController.ShowInventory();
            this.glow.SetActive(false);
        }

        public void Hide()
        {
            anim.SetBool("show",true);
            this.glow.SetActive(false);
            inventoryController.HideInventory();
        }

		public void Toggle()
		{
			if(inventoryController.IsShowing)
			{
				Hide();
			}else{
				Show();
			}
		}
    }
}
