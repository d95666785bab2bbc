/*
 * Runs a crystal AI hero on the server only. Instantiation sizes the observer's capsule collider
 * from inspector fields. Activation spawns a TriggerCristal child that reports enemies in range
 * through SetEnemy and RemoveEnemy. Activation also copies the controller's crystal attack
 * distance into the hero's skill data. Both enemy callbacks are empty, so trigger reports
 * currently change nothing.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

namespace Moba
{
    public class IACristal : HeroActions
    {
		public int CharacterTeam
		{
			get
			{
				return hero.Observer().characterTeam;
			}
		}

		public HeroIA hero;
		private NavMeshAgent nav;

		private TriggerCristal trigger;
		public TriggerCristal trigger_prefab;

		public float colliderRadius;
		public float colliderHeight;
		public float RangeView = 4;


		public override void OnInstantiate()
		{
			// Unlike IABuild, the capsule size comes from colliderRadius and colliderHeight.
			CapsuleCollider cc = hero.Observer().GetComponent<CapsuleCollider>();
			cc.radius = colliderRadius;
			cc.height = colliderHeight;
		}

		public override Hero Hero()
		{
			return hero;
		}

		public override void OnActivate()
		{
			// On clients the component is destroyed before the trigger is created.
			if (!NetworkServer.active)
			{
				Destroy(this);
				return;
			}

			// The trigger is parented under this transform, and Init sets its sphere radius to
			// RangeView.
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
