/*
 * Represents one minimap icon bound to a networked observer. Init binds it, hides it and styles it
 * by relationship to the local player. ApplyCalculate caches a minimap position and rotation, and
 * Renderer later writes them to the RectTransform and shows the icon. Death and revive events swap
 * to a death icon for five seconds and restore the style afterwards. Instances are pooled by
 * MinimapController, so Init cancels any leftover death timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Moba
{
    public class Point : MonoBehaviour
    {
		private RectTransform rt;
		private MinimapController minimap;

		public NetObserver hero;
		public Image img;

		/// <summary>
		/// For enemy heroes and creeps this is driven by MinimapViewEnemy; other points keep the
		/// value given to Init.
		/// </summary>
		public bool visible;

		public float scalePlayers;
		public float scaleCreeps;
		public TypeElement type;

		[Header("Ally")]
		public Sprite iconPlayerLocal;
		public Color heroLocal;
		public Sprite iconPlayerAlly;
		public Color heroAlly;
		public Color creeAlly;
		public Color structureAlly;

		[Header("Enemy")]
		public Sprite iconPlayerEnemy;
		public Color heroEnemy;
		public Color creeEnemy;
		public Color structureEnemy;

		[Header("Commun")]
		public Sprite iconDead;

		/// <summary>
		/// These values are cached so calculation and the write to the UI can happen on different
		/// frames.
		/// </summary>
		private Vector2 lastPosition;
		private float lastRotation;


		public void Init(NetObserver hero, MinimapController minimap, bool initVisible)
		{
			// A pooled point may still have a death timer from its previous hero.
			CancelInvoke("EndAnimDead");

			visible = initVisible;

			this.hero = hero;
			this.minimap = minimap;

			rt = transform as RectTransform;

			Disable();
			ApplyColor();

			lastPosition = Vector2.zero;
		}

		public void Disable()
		{
			gameObject.SetActive(false);
			img.enabled = false;
		}

		private void Enable()
		{
			gameObject.SetActive(true);
			img.enabled = true;
		}


		public bool NeedRemove()
		{
			return !hero;
		}

		/// <summary>
		/// A dead hero's icon stays valid while the five-second death animation runs.
		/// </summary>
		public bool IsValid()
		{
			return hero && (!hero.IsDead() || animationOnDead);
		}

		public bool IsVisible()
		{
			return visible && IsValid();
		}

		public bool ApplyCalculate()
		{
			if (!IsVisible()) { return false; }


			Vector2 position = rt.anchoredPosition;
			Vector3 posHero = hero.transform.position;

			// Only world x and z are used, so height has no effect on the icon. See Dimension for
			// the scale.
			position.x = posHero.x / minimap.Dimension;
			position.y = posHero.z / minimap.Dimension;

			lastPosition = position;

			// Player icons turn with the hero's yaw, with the sign flipped for the UI's z axis.
			// Creeps, structures and death icons stay unrotated.
			if (IsPlayer() && !animationOnDead)
				lastRotation = -hero.transform.eulerAngles.y;
			else
				lastRotation = 0;

			return true;
		}

		private bool IsPlayer()
		{
			// Structures are also typed CreepAlly or CreepEnemy by ApplyColor, so they count as
			// non-players here.
			return !(type == TypeElement.CreepAlly || type == TypeElement.CreepEnemy);
		}

		public void Renderer()
		{
			rt.anchoredPosition = lastPosition;

			Vector3 rotation = rt.localEulerAngles;
			rotation.z = lastRotation;
			rt.localEulerAngles = rotation;
			
			if (!gameObject.activeSelf)
				Enable();
		}

		public void ApplyColor()
		{
			if (!hero) { return; }

			short team = minimap.localObserver.characterTeam;

			// Three cases: the local player's own icon, AI observers (small, no sprite, coloured
			// by creep or structure), and other players (ally or enemy icon).
			if (minimap.localObserver != hero)
			{
				NetObserverIA observerIA = hero as NetObserverIA;
				bool isAlly = team == hero.characterTeam;

				if (observerIA)
				{
					img.sprite = null;
					transform.localScale = new Vector3(scaleCreeps, scaleCreeps, scaleCreeps); 

					if (observerIA.typeIA == TypeIA.Creep)
					{
						img.color = isAlly ? creeAlly : creeEnemy;
					}
					else if (observerIA.typeIA == TypeIA.Structure)
					{
						img.color = isAlly ? structureAlly : structureEnemy;
					}

					type = isAlly ? TypeElement.CreepAlly : TypeElement.CreepEnemy;
				}
				else
				{
					img.sprite = isAlly ? iconPlayerAlly : iconPlayerEnemy;
					transform.localScale = new Vector3(scalePlayers, scalePlayers, scalePlayers);

					img.color = isAlly ? heroAlly : heroEnemy;
					type = isAlly ? TypeElement.PlayerAlly : TypeElement.PlayEnemy;
				}
			}
			else
			{
				img.sprite = iconPlayerLocal;
				transform.localScale = new Vector3(scalePlayers, scalePlayers, scalePlayers);

				img.color = heroLocal;
				type = TypeElement.PlayLocal;
			}

			// ApplyColor runs again on every Init and revive, so handlers are removed before being
			// added to avoid duplicates.
			hero.eventHeroDead -= OnDead;
			hero.eventHeroDead += OnDead;

			hero.eventHeroRevive -= OnRevive;
			hero.eventHeroRevive += OnRevive;
		}

		private void OnRevive()
		{
			CancelInvoke("EndAnimDead");
			ApplyColor();
		}

		public bool animationOnDead;
		/// <summary>
		/// Only player icons react to death. The icon is updated right away so the death marker
		/// appears at the death spot. If the point is not visible, Renderer reuses the last cached
		/// position.
		/// </summary>
		private void OnDead(DataHeroDead obj)
		{
			if (IsPlayer())
			{
				img.sprite = iconDead;
				animationOnDead = true;
				Invoke("EndAnimDead", 5);

				if (hero)
				{
					ApplyCalculate();
					Renderer();
				}
			}
		}

		private void EndAnimDead()
		{
			animationOnDead = false;
		}
	}
}
