using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
	/// <summary>
	/// Collects the lane paths under this object in the editor; during play it is kept only on the
	/// server.
	/// </summary>
	[ExecuteInEditMode]
	public class ConfigPathMoba : MonoBehaviour
	{
		public bool showAlways;
		public PathTeam[] paths;

		private void Awake()
		{
			if (!Application.isPlaying) { return; }

			// Lane data is only needed on the server, so clients discard it.
			if (!NetworkServer.active)
			{
				Destroy(gameObject);
			}
			else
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
			// Rebuilt whenever the children change, so the array always follows the hierarchy
			// order.
			paths = new PathTeam[transform.childCount];

			for (int i = 0; i < transform.childCount; i++)
			{
				PathTeam pt = transform.GetChild(i).GetComponent<PathTeam>();
				if (!pt)
				{
					// Stops at the first child without a PathTeam, so the remaining slots stay
					// null.
					return;
				}

				paths[i] = pt;
				if (pt.team == 1)
				{
					// idBranch 0 is labelled R and any other value L.
					pt.name = "blue_" + (pt.idBranch == 0 ? "R" : "L");
				}
				else
				{
					pt.name = "red_" + (pt.idBranch == 0 ? "R" : "L");
				}
			}
		}
	}
}
