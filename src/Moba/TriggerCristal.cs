/*
 * Server-side range sensor for an IACristal. Init sizes the sphere to the crystal's RangeView and
 * deactivates the object when the crystal's hero dies. Creep or player triggers from another team
 * that enter or leave the sphere are reported to the crystal as enemies.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
	public class TriggerCristal : MonoBehaviour
	{
		private IACristal cristal;
		public SphereCollider trigger;

		public int Team()
		{
			return cristal.CharacterTeam;
		}

		public Hero Hero()
		{
			return cristal.hero;
		}

		public void Init(IACristal cristal)
		{
			// When not on the server, only this component is removed; the GameObject and its
			// collider stay.
			if (!NetworkServer.active)
			{
				Destroy(this);
				return;
			}
			
			this.cristal = cristal;

			cristal.hero.Observer().eventHeroDead += HeroDead;

			transform.localPosition = new Vector3(0f, 0f, 0f);
			trigger.radius = cristal.RangeView;
		}

		private void HeroDead(DataHeroDead dataherodead)
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Creep triggers are checked before player triggers, and the first match ends the check.
		/// Same-team colliders and colliders with neither component are ignored.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			TriggerCreep tc = other.GetComponent<TriggerCreep>();
			if (tc)
			{
				if (tc.Team() != cristal.CharacterTeam)
				{
					cristal.SetEnemy(tc.Hero());
				}
				return;
			}

			TriggerPlayer tp = other.GetComponent<TriggerPlayer>();
			if (tp)
			{
				if (tp.Team() != cristal.CharacterTeam)
				{
					cristal.SetEnemy(tp.Hero());
				}
				return;
			}
		}
		/// <summary>
		/// Mirrors OnTriggerEnter, so each enemy reported on entry is withdrawn on exit.
		/// </summary>
		private void OnTriggerExit(Collider other)
		{
			TriggerCreep tc = other.GetComponent<TriggerCreep>();
			if (tc)
			{
				if (tc.Team() != cristal.CharacterTeam)
				{
					cristal.RemoveEnemy(tc.Hero());
				}
				return;
			}

			TriggerPlayer tp = other.GetComponent<TriggerPlayer>();
			if (tp)
			{
				if (tp.Team() != cristal.CharacterTeam)
				{
					cristal.RemoveEnemy(tp.Hero());
				}
				return;
			}
		}
	}
}
