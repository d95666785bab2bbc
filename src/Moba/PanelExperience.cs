/*
 * Draws the local player's experience bar by moving the right anchor of a fill image. Once the
 * level equals MobaPlayerExperience.MaxLevel, it swaps the bar for a full-level marker and
 * disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Moba
{
	public class PanelExperience : MonoBehaviour
	{
		public UnityEngine.UI.Image fill;
		public GameObject levelFull;
		public InventoryController inventory;
		uint experience;

		void Start()
		{
			Fill(0.0f);
			levelFull.SetActive(false);
		}

		void LateUpdate()
		{
			if (inventory.localObserver)
			{
				if (inventory.localObserver.level == MobaPlayerExperience.MaxLevel)
				{
					fill.gameObject.SetActive(false);
					levelFull.SetActive(true);
					enabled = false;
					return;
				}

				if (experience != inventory.localObserver.experience)
				{
					experience = inventory.localObserver.experience;
					// The fill is the share of the current level already earned: with base 100,
					// target 200 and experience 150, the rest is 50, the span is 100 and the fill
					// is 0.5.
					uint restExperience = inventory.localObserver.targetExperience - inventory.localObserver.experience;
					uint targetExperience = inventory.localObserver.targetExperience - inventory.localObserver.baseExperience;
					Fill(1.0f - ((float)restExperience / (float)targetExperience));
				}
			}
		}

		void Fill(float value)
		{
			Vector2 anchorMax = fill.rectTransform.anchorMax;
			if (Mathf.Abs(anchorMax.x - value) > 0.001f) {
				anchorMax.x = value;
				fill.rectTransform.anchorMax = anchorMax;
			}
		}
	}
}
