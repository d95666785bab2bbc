/*
 * Holds one team's lane as an ordered list of TriggerPath waypoints, taken from its child
 * transforms. In edit mode, child changes rebuild the list and give any child without a
 * TriggerPath one. During play the component disables itself, but its data stays available to
 * TriggerPath and to callers of Next. It draws gizmos based on the parent ConfigPathMoba's
 * showAlways flag.
 */
using UnityEngine;

namespace Moba
{
	[ExecuteInEditMode]
	public class PathTeam : MonoBehaviour
	{
		public int team;
		public int idBranch;
		public Color colorSignal;

		public TriggerPath[] path;
		public float margenPositionGenerate = 1.5f;

		private void Awake()
		{
			// Disabling stops the edit-mode callbacks during play; the path array and Next still
			// work.
			if (Application.isPlaying)
			{
				enabled = false;
			}
		}

		private void OnCanvasHierarchyChanged()
		{
			//Este método se añade para que se ejecute en el modo editor
			if (!Application.isPlaying)
			{
				Reload();
			}
		}

		private void OnTransformChildrenChanged()
		{
			//Este método se añade para que se ejecute en el modo editor
			if (!Application.isPlaying)
			{
				Reload();
			}
		}

		private void Reload()
		{
			// The array follows child order, which defines the route order that Next walks.
			path = new TriggerPath[transform.childCount];

			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);

				TriggerPath tp = child.GetComponent<TriggerPath>();
				if (!tp)
				{
					tp = child.gameObject.AddComponent<TriggerPath>();
					tp.Init();
				}

				path[i] = tp;
			}
		}

		private void OnDrawGizmos()
		{
			// Both gizmo callbacks need a ConfigPathMoba on the parent. With showAlways set the
			// path always draws; otherwise it draws only while this object is selected.
			if (transform.parent.GetComponent<ConfigPathMoba>().showAlways)
			{
				Draw();
			}
		}

		private void OnDrawGizmosSelected()
		{
			if (!transform.parent.GetComponent<ConfigPathMoba>().showAlways)
			{ 
				Draw();
			}
		}

		private void Draw()
		{
			Gizmos.color = colorSignal;

			foreach (TriggerPath tp in path)
			{
				// A missing waypoint stops all drawing, including the lines below.
				if (!tp) { return; }

				Gizmos.DrawSphere(tp.transform.position, 1);
			}

			if (path.Length < 2) { return; }

			for (int i = 0; i < path.Length - 1; i++)
			{
				Gizmos.DrawLine(path[i].transform.position, path[i+1].transform.position);

				// The cross line spans margenPositionGenerate on each side along the waypoint's
				// forward axis. This is the same band that TriggerPath.GeneratePosition picks
				// random points from.
				Vector3 posW = path[i].transform.position + (path[i].transform.forward * margenPositionGenerate);
				Vector3 negW = path[i].transform.position + (path[i].transform.forward * -margenPositionGenerate);

				Gizmos.DrawLine(posW, negW);
			}

			return;
		}

		public TriggerPath Next(TriggerPath path_current)
		{
			// Starting with no current waypoint returns the second entry, not the first, so at
			// least two waypoints are needed.
			if (!path_current)
			{
				return path[1];
			}

			for (int i = 0; i < path.Length - 1; i++)
			{
				if (path[i].Equals(path_current))
				{
					return path[i + 1];
				}
			}

			// Null means the current waypoint is the last one or is not in this path.
			return null;
		}
	}
}
