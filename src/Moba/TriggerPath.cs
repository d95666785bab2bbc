/*
 * Acts as a lane waypoint. At startup it becomes a fixed trigger sphere and finds its PathTeam on
 * the parent for team, branch and spread width. GetPosition hands each caller key a random point
 * across the waypoint, generated on first request and reused until RemovePosition drops it.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Moba
{
	public partial class TriggerPath : MonoBehaviour
	{
		private PathTeam pt;
		/// <summary>
		/// Cached positions are keyed by a caller-chosen int, so each key keeps the same point on
		/// repeated calls.
		/// </summary>
		private Dictionary<int, Vector3> position;
		public TriggerPath()
		{
			position = new Dictionary<int, Vector3>();
		}

		/// <summary>
		/// GeneratePosition reads pt, so this needs Start to have run first.
		/// </summary>
		public Vector3 GetPosition(int key)
		{
			if (!position.ContainsKey(key))
			{
				position[key] = GeneratePosition();
			}
			return position[key];
		}

		public void RemovePosition(int key)
		{
			position.Remove(key);
		}

		private Vector3 GeneratePosition()
		{
			// The offset is random within ±margenPositionGenerate along forward. With 1.5, a point
			// lands up to 1.5 units before or behind the waypoint.
			float range = Random.Range(-pt.margenPositionGenerate, pt.margenPositionGenerate);
			Vector3 position = transform.position + (transform.forward * range);
			return position;
		}

		public int Team()
		{
			return pt.team;
		}

		public int Branch()
		{
			return pt.idBranch;
		}

		public void Init()
		{

		}

		private void Start()
		{
			// The frozen, gravity-free rigidbody lets the trigger report contacts without the
			// waypoint moving.
			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			SphereCollider triggerCollider = gameObject.AddComponent<SphereCollider>();


			pt = transform.parent.GetComponent<PathTeam>();

			rb.useGravity = false;
			rb.constraints = RigidbodyConstraints.FreezeAll;

			triggerCollider.isTrigger = true;
			triggerCollider.radius = 1f;
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(transform.position, transform.localScale.x);

			if (Application.isPlaying)
			{
				foreach (KeyValuePair<int, Vector3> point in position)
				{
					Gizmos.DrawWireSphere(point.Value, 0.08f);
				}
			}
		}
	}
}
