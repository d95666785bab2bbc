/*
 * Drives, on the server, an attacker whose navigation agent is switched off. OnActivate creates a
 * TriggerSupplyDamage child that reports enemies through SetEnemy and RemoveEnemy, and a state
 * machine loops through ChooseEnemy, ChooseAction and Attack over the enemiesSeen list. On the
 * server a carving NavMeshObstacle is added in place of the agent. Update runs only where the
 * component stays enabled; it counts down the attack cooldown and removes the AI once the hero
 * dies. After the end-game event, ChooseAction no longer starts targeting or attacks.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AI;
using StateMachine;

namespace Moba
{
    public class IASupplyDamage : HeroActions
    {

        public enum States { Init, ChooseAction, ChooseEnemy, Rotate, Attack, Dead, RepeatState, EndGame }

        public HeroIA hero;

        public float RangeView = 4;
        public float attackRange = 2;

        /// <summary>
        /// Seconds left before the next attack. Attack_Enter sets it to attackSpeed, Update counts
        /// it down, and ChooseAction only attacks once it is at or below zero.
        /// </summary>
        internal float _attackSpeed;
        public float attackSpeed = 1;

        public TriggerSupplyDamage trigger_prefab;
        TriggerSupplyDamage trigger;
        NavMeshAgent nav;
        public Hero enemyTarget;
        /// <summary>
        /// NewEnemyHero keeps this list free of duplicates. Dead or destroyed entries are pruned
        /// only when SelectEnemy runs.
        /// </summary>
        public List<Hero> enemiesSeen = new List<Hero>();
        bool isEndGame;
        StateMachine<States> fsm;

        public int CharacterTeam
        {
            get{return hero.Observer().characterTeam;}
        }

        public override Hero Hero()
        {
            return hero;
        }

        public override void OnInstantiate()
        {
            CapsuleCollider collider = hero.Observer().GetComponent<CapsuleCollider>();
            collider.radius = 1.5f;
            collider.height = 5f;
        }

        void Start()
        {
            enabled = NetworkServer.active;
        }

        /// <summary>
        /// The first server block builds the trigger, the obstacle and the state machine. The
        /// collider, agent and Target_Observer changes below run on every peer. The final obstacle
        /// change is server-only again because only the server added that obstacle.
        /// </summary>
        public override void OnActivate()
        {
            if (NetworkServer.active)
            {
                trigger = Instantiate(trigger_prefab, transform);
                trigger.Init(this);

                nav = hero.Observer().GetComponent<NavMeshAgent>();
                nav.enabled = false;

                NavMeshObstacle obstacle = hero.Observer().gameObject.AddComponent<NavMeshObstacle>();
                obstacle.shape = NavMeshObstacleShape.Capsule;
                obstacle.radius = 1f;
                obstacle.center = new Vector3(0,1,0);
                obstacle.carving = true;
                obstacle.carveOnlyStationary = true;

                fsm = StateMachine<States>.Initialize(this, States.Init);

                GameEvent.AddEventEndGame(EventEndGame);
            }

            NetObserver observer = Hero().observer;

            Vector3 collider_center = observer.GetComponent<CapsuleCollider>().center;
            collider_center.y = 50;
            observer.GetComponent<CapsuleCollider>().center = collider_center;
            observer.GetComponent<NavMeshAgent>().enabled = false;

            for (int i = 0; i < observer.transform.childCount; i++)
            {
                Target_Observer target = observer.transform.GetChild(i).GetComponent<Target_Observer>();
                if (target)
                {
                    target.Unselect();
                    target.gameObject.SetActive(false);
                    break;
                }
            }

            if (NetworkServer.active)
            {
                Vector3 obstacle_center = observer.GetComponent<NavMeshObstacle>().center;
                obstacle_center.y = 50;
                observer.GetComponent<NavMeshObstacle>().center = obstacle_center;
            }
        }

        void OnDestroy(){GameEvent.RemoveEventEndGame(EventEndGame);}

        void EventEndGame(int team_victory)
        {
            ChangeState(States.EndGame);
            isEndGame = true;
        }

        void Update()
        {
            if (!activated) return;

            if (hero.IsDead())
            {
                RemoveTarget();
                c.StopAll();
                ChangeState(States.Dead);
                Destroy();
                return;
            }

            // The guard lets the value dip just below zero once and then stop changing. For
            // example, 0.02 minus a 0.033 frame leaves -0.013, which still passes the <= 0 test in
            // ChooseAction.
            if(_attackSpeed >= 0)_attackSpeed = _attackSpeed - Time.deltaTime;
        }

        void Destroy()
        {
            Destroy(GetComponent<StateMachineRunner>());
            Destroy(this);
        }

        /// <summary>
        /// Nothing here leaves Init: the machine waits there until the trigger's first SetEnemy
        /// moves it to ChooseAction.
        /// </summary>
        IEnumerator Init_Enter(){
            yield return new WaitForSeconds(0.1f);
        }

        void Dead_Enter()
        {}

        void EndGame_Enter()
        {
            hero.Controller().setAnimation_Running(false);
            if (nav.enabled) nav.isStopped(true);
        }

        /// <summary>
        /// With attackRange 2, no target goes to ChooseEnemy. A gap of 1.5 with the cooldown spent
        /// goes to Attack. A gap of 2.5 reselects through ChooseEnemy. A gap of 1.5 with 0.4 s of
        /// cooldown left re-enters ChooseAction a frame later through RepeatState. A gap of exactly
        /// 2 attacks when the cooldown is spent and otherwise goes to ChooseEnemy.
        /// </summary>
        void ChooseAction_Enter()
        {
            if (isEndGame) return;

            if (!HasEnemy)
            {
                ChangeState (States.ChooseEnemy);
                return;
            }

            if (_attackSpeed <= 0 && TargetDistance() <= attackRange)
            {
                ChangeState (States.Attack);
                return;
            }

            if (TargetDistance() >= attackRange)
            {
                ChangeState (States.ChooseEnemy);
                return;
            }

            RepeatState (States.ChooseAction);
        }

        /// <summary>
        /// When a target is found it is set, and ChooseAction follows one frame later. When none is
        /// found it waits a second, so ChooseEnemy and ChooseAction poll about once per second
        /// until an enemy is seen.
        /// </summary>
        IEnumerator ChooseEnemy_Enter()
        {
            Hero enemy = SelectEnemy();
            if (enemy)
            {
                SetTarget(enemy);
                yield return null;
                ChangeState (States.ChooseAction);
                yield break;
            }

            yield return new WaitForSeconds(1f);

            ChangeState(States.ChooseAction);
       }

        /// <summary>
        /// The cooldown is armed before ApplyAttack, so an attempt that sends nothing still costs
        /// attackSpeed seconds. After the wait the cooldown is about spent, so ChooseAction can
        /// attack again at once.
        /// </summary>
        IEnumerator Attack_Enter()
        {
            _attackSpeed = attackSpeed;
            ApplyAttack();
            yield return new WaitForSeconds(attackSpeed);

            ChangeState (States.ChooseAction);
        }

        public override bool ApplySkill(int id_skill_button)
        {
            return false;
        }

        /// <summary>
        /// c.attackNumber cycles 1, 2, 3: sending 3 leaves it at 4, and the next call restarts at
        /// 1. A c.timeToreset at or below zero also restarts it at 1, and each sent attack sets
        /// timeToreset back to 2. Nothing is sent unless CanMakeSomething holds and the energy
        /// covers normalAttackEnergyCost.
        /// </summary>
        public override void ApplyAttack ()
        {
			if(CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
			{
				if(c.attackNumber > 3) {
					c.attackNumber = 1;
					c.timeToreset = 2;
				}
				if(c.timeToreset <= 0) {
					c.attackNumber = 1;
					c.timeToreset = 2;
				}
				hero.Observer().CallCmd_HeroAttack(c.attackNumber);
				c.timeToreset = 2;
				c.attackNumber++;
			}
        }

        public override void UpdateActions ()
        {
            
        }

        public bool CanMakeSomething(){return c.CanMakeAction() && !c.displace;}

        void RepeatState(States stateRepeat)
        {
            StartCoroutine(Repeat(stateRepeat));
        }

        /// <summary>
        /// ChangeState ignores a request for the current state. So this steps out to RepeatState
        /// and, one frame later, back into stateRepeat, which makes that state's Enter method run
        /// again.
        /// </summary>
        IEnumerator Repeat(States stateRepeat)
        {
            ChangeState(States.RepeatState);
            yield return null;
            ChangeState(stateRepeat);
        }

        #region ENEMY
        public bool PendingEnemy
        {
            get{return enemiesSeen.Count != 0;}
        }

        public bool HasEnemy
        {
            get
            {
                if (enemyTarget && enemyTarget.IsDead()) RemoveTarget();
                return enemyTarget;
            }
        }

        /// <summary>
        /// Gives the edge-to-edge gap: centres 5 apart with radii 1.5 and 0.5 give 3. Overlapping
        /// colliders give a negative gap, which counts as in range, and with no target the result
        /// is 0.
        /// </summary>
        internal float TargetDistance ()
        {
            if (!HasEnemy) return 0f;
            return (enemyTarget.transform.position - transform.position).magnitude - ( enemyTarget.GetRadiusCollider() + hero.GetRadiusCollider()); ;
        }

        /// <summary>
        /// Any enemy with HeroActionsPlayer is returned as soon as the loop reaches it. Otherwise
        /// the nearest IACreep by centre distance wins, and null comes back when nothing qualifies.
        /// Entries with neither component are skipped, so a creep at 3 and a player at 8 yield the
        /// player.
        /// </summary>
        Hero SelectEnemy()
        {
            ClearEnemyEmpty();

            float min = float.MaxValue;
            Hero min_enemy = null;
            float distance;

            foreach (Hero enemy in enemiesSeen)
            {
                if (enemy.GetComponent<IACreep>())
                {
                    distance = (enemy.transform.position - transform.position).magnitude;
                    if (distance < min)
                    {
                        min = distance;
                        min_enemy = enemy;
                    }
                    continue;
                }

                if (enemy.GetComponent<HeroActionsPlayer>()) { return enemy; }
            }

            return min_enemy;
        }

        void SetTarget(Hero enemy)
        {
            if (enemyTarget == enemy) return;
            Target(enemy);
        }

        void Target(Hero enemy)
        {
            enemyTarget = enemy;
            hero.Controller().target = enemyTarget.gameObject;   
        }

        /// <summary>
        /// Drops null, destroyed or dead entries. The i-- re-checks the slot that the removal
        /// shifted into, so two bad entries in a row are both removed.
        /// </summary>
        void ClearEnemyEmpty()
        {
            for (int i = 0; i < enemiesSeen.Count; i++)
            {
                if(enemiesSeen[i] && !enemiesSeen[i].IsDead())continue;
                enemiesSeen.RemoveAt(i);
                i--;
            }
        }
        #endregion

        #region IASupplyDamageFUNCTIONS
        public void SetEnemy(Hero enemy)
        {
            NewEnemyHero (enemy);
            ChangeState (States.ChooseAction);
        }

        void NewEnemyHero(Hero enemy)
        {
            if (!enemiesSeen.Contains (enemy)) {
                enemiesSeen.Add (enemy);
            }
        }

        public void RemoveEnemy(Hero enemy)
        {
            if(enemyTarget == enemy) RemoveTarget();
            enemiesSeen.Remove (enemy);
        }

        void RemoveTarget()
        {
            enemyTarget = null;
            hero.Controller().target = null;
        }

        #endregion

        void ChangeState(States state)
        {
            if(fsm.State == state) return;
            fsm.ChangeState(state);
        }
    }
}
