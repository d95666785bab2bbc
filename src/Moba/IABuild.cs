/*
 * Runs a structure-type AI hero on the server only. When activated, it spawns a trigger child from
 * a prefab, links the trigger back to itself, and copies the match controller's crystal attack
 * distance into the hero's skill data. Its skill, attack, update and enemy callbacks are left
 * empty.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class IABuild : HeroActions
    {
		public int CharacterTeam
		{
			get
			{
				return hero.Observer().characterTeam;
			}
		}

		public HeroIA hero;
		
		private TriggerBuild trigger;
		public TriggerBuild trigger_prefab;
		public float RangeView = 4;


		public override void OnInstantiate()
		{
			// The observer's capsule gets a fixed radius of 2 and height of 5, not values set in
			// the inspector.
			CapsuleCollider cc = hero.Observer().GetComponent<CapsuleCollider>();
			cc.radius = 2;
			cc.height = 5;
		}

		public override Hero Hero()
		{
			return hero;
		}

		public override void OnActivate()
		{
			// On clients the component removes itself, so the trigger and the attack distance
			// exist only while a server is running.
			if (!NetworkServer.active)
			{
				Destroy(this);
				return;
			}

			trigger = Instantiate(trigger_prefab, transform);
			trigger.Init(this);

			hero._skill.attackDestructionDistance = MobaController.instance.cristalMaxDistanceAttack;
		}


		public override bool ApplySkill(int id_skill_button)
		{
			return false;
		}

		public override void ApplyAttack()
		{
		}

		public override void UpdateActions()
		{
		}

		public void SetEnemy(Hero p0)
		{
		}

		public void RemoveEnemy(Hero p0)
		{
		}
    }
}
