/*
 * Coordinates the in-match inventory: it waits for the local player's observer, then reacts to
 * that observer's level-up and status events, and opens or closes the inventory container while
 * switching touch input. The experience panel stays hidden until the game-start event fires, and
 * the end-game event closes the inventory.
 */
using System.Collections;
using UnityEngine;

namespace Moba
{
	/// <summary>
	/// Controls de behaviour of the inventory
	/// </summary>
	public class InventoryController : UI_GamePlay
	{
		[HideInInspector]
		public NetObserver localObserver;
		public ContainerInventory containerInventory;
		public PanelStatus panelStatus;
		public PanelExperience panelExperience;
		public ShowInventory showInventory;

		/// <summary>
		/// Is showing the inventory
		/// </summary>
		public bool IsShowing {
			get {
				return containerInventory.IsShowing;
			}
		}

		void Start()
		{
			panelExperience.gameObject.SetActive(false);

			GameEvent.AddEventInitGame(InitGame);
            GameEvent.AddEventEndGame(EventEndGame);

            // The coroutine hands the local observer to OnLocalObserver; until then localObserver
            // stays null, which PanelExperience checks every frame.
            StartCoroutine(HeroContend.LocalObserverPlayerActive(OnLocalObserver));
		}

        private void EventEndGame(int team_victory)
        {
            Hide();
        }

        void InitGame()
		{
			panelExperience.gameObject.SetActive(true);
		}

		void OnLocalObserver(NetObserverPlayer localObserver)
		{
			this.localObserver = localObserver;
			localObserver.eventDataStatusUpdated += DataStatusUpdated;
			localObserver.eventLevelUp += LevelUp;
		}

		void LevelUp(int obj)
		{
			showInventory.glow.SetActive(true);
		}

		void DataStatusUpdated(DataStatus ds)
		{
			if (containerInventory.IsShowing)
			{
				// Stats are refreshed one frame later, because UpdateStats yields null first, and
				// only while the container is open.
				StartCoroutine(UpdateStats());
			}
		}

		public IEnumerator UpdateStats()
		{
			yield return null;
			panelStatus.UpdateValue();
		}

		public void ShowInventory()
		{
            // Touch input stays off while the inventory is open and is turned back on in
            // HideInventory.
            TouchController.instance.EnableTouch(false);
            containerInventory.Show();
			panelStatus.UpdateValue();
		}

        public void HideInventory()
        {
            containerInventory.Hide();
            TouchController.instance.EnableTouch(true);
        }
	}
}
