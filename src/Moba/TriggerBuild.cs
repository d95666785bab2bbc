/*
 * Server-side trigger attached to an IABuild. Init stores the owner, sizes the sphere trigger to
 * the owner's RangeView and centres it on the parent. When the owning hero dies, the trigger
 * object is deactivated.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
	public class TriggerBuild : MonoBehaviour
	{
		private IABuild build;
		public SphereCollider trigger;

		public int Team()
		{
			return build.CharacterTeam;
		}

		public Hero Hero()
		{
			return build.hero;
		}

		public void Init(IABuild build)
		{
			if (!NetworkServer.active)
			{
				Destroy(this);
				return;
			}
			
			this.build = build;

			// On death the whole object is deactivated, which also turns off the sphere trigger.
			build.hero.Observer().eventHeroDead += HeroDead;

			transform.localPosition = new Vector3(0f, 0f, 0f);
			trigger.radius = build.RangeView;
		}

		private void HeroDead(DataHeroDead dataherodead)
		{
			gameObject.SetActive(false);
		}
	}
}
