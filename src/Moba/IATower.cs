/*
 * Runs a tower's targeting on the server. OnActivate spawns a TriggerTower child whose sphere
 * reports enemies through SetEnemy and RemoveEnemy, and a state machine cycles ChooseEnemy,
 * ChooseAction and Attack to shoot the selected target whenever the cooldown is spent. The tower
 * never measures range itself: a target stops being valid only when it dies or when RemoveEnemy
 * drops it on trigger exit. Start also hooks the tower's own death, on every peer, to post a
 * message saying who destroyed it.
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
    public class IATower : HeroActions
    {
        public enum States { Init, ChooseAction, ChooseEnemy, Rotate, Attack, Dead, RepeatState, EndGame }

        public HeroIA hero;

        [Tooltip("Nota:El rango de vision debe ser inferior al rango de ataque")]
        public float RangeView = 4;

        internal float _attackSpeed;
        public float attackSpeed = 1;

        public TriggerTower trigger_prefab;
        TriggerTower trigger;
        NavMeshAgent nav;
        public Hero enemyTarget;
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

        /// <summary>
        /// The enabled flag only gates Update. The death subscription below is made on every peer,
        /// so each peer shows the destruction message.
        /// </summary>
        void Start()
        {
            enabled = NetworkServer.active;
            hero.observer.eventHeroDead += OnTowerDead;
        }

        /// <summary>
        /// The killer is found by comparing each observer's netId.Value with obj.netId_killer. A
        /// player observer gives a message with its nickName, any other observer gives a message
        /// crediting the guards, and no match gives a generic message. The return keeps the generic
        /// message from also being posted.
        /// </summary>
        void OnTowerDead(DataHeroDead obj)
        {
            foreach (NetObserver observer in HeroContend.instance.AllObservers())
            {
                if (observer.netId.Value == obj.netId_killer)
                {
                    NetObserverPlayer observerPlayer = observer as NetObserverPlayer;
                    if (observerPlayer != null)
                        NoteMessageController.AddMessage("¡" + observerPlayer.nickName + " destruyó una Torre!"
                        , TypeNoteMessage.advertencia, TypeDelay.muyLento);
                    else
                        NoteMessageController.AddMessage(
                            "¡Los Guardias destruyeron una Torre!"
                            , TypeNoteMessage.advertencia, TypeDelay.muyLento);

                    return;
                }
            }

            NoteMessageController.AddMessage(
                "¡Una Torre fue destruida!"
                , TypeNoteMessage.advertencia, TypeDelay.muyLento);
            
        }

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

                // Copies MobaController.towerMaxDistanceAttack, 15 * 15 = 225 by default, into the
                // tower's skill. MobaController.instance must already have been set by that
                // component's Awake.
                hero._skill.attackDestructionDistance = MobaController.instance.towerMaxDistanceAttack;


                fsm = StateMachine<States>.Initialize(this, States.Init);

                GameEvent.AddEventEndGame(EventEndGame);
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

            if(_attackSpeed >= 0)_attackSpeed = _attackSpeed - Time.deltaTime;
        }

        void Destroy()
        {
            Destroy(GetComponent<StateMachineRunner>());
            Destroy(this);
        }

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

        void ChooseAction_Enter()
        {
            if (isEndGame) return;

            if (!HasEnemy)
            {
                ChangeState (States.ChooseEnemy);
                return;
            }

            // There is no distance test: a tower attacks whenever a target is set and the cooldown
            // is spent. With attackSpeed 1 it fires about once a second at the same target.
            if (_attackSpeed <= 0)
            {
                ChangeState (States.Attack);
                return;
            }

            RepeatState (States.ChooseAction);
        }

        /// <summary>
        /// A found target switches to ChooseAction within the same frame. With none, it waits a
        /// second before ChooseAction sends it back here.
        /// </summary>
        IEnumerator ChooseEnemy_Enter()
        {
            Hero enemy = SelectEnemy();
            if (enemy)
            {
                SetTarget(enemy);
                ChangeState (States.ChooseAction);
                yield break;
            }

            yield return new WaitForSeconds(1f);

            ChangeState(States.ChooseAction);
       }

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
        /// Combo numbers run 1 to 3 and wrap. A c.attackNumber above 3, or a c.timeToreset at or
        /// below zero, restarts the number at 1 before sending. Every sent attack resets
        /// timeToreset to 2 and advances the number.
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
        /// Repeat passes through RepeatState for one frame. ChangeState drops a direct switch to
        /// the current state, so without this the Enter method would not run again.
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

        /// <summary>
        /// Reading this clears a dead target on both this AI and the controller. Unity's bool
        /// conversion also treats a destroyed Hero as absent.
        /// </summary>
        public bool HasEnemy
        {
            get
            {
                if (enemyTarget && enemyTarget.IsDead()) RemoveTarget();
                return enemyTarget;
            }
        }

        internal float TargetDistance ()
        {
            if (!HasEnemy) return 0f;
            return (enemyTarget.transform.position - transform.position).magnitude - ( enemyTarget.GetRadiusCollider() + hero.GetRadiusCollider()); ;
        }

        /// <summary>
        /// Players outrank creeps: the first enemy with HeroActionsPlayer is returned at once. Only
        /// when there is none does the nearest IACreep by centre distance win.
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

        /// <summary>
        /// Leaves an unchanged target alone, so the controller's target is not rewritten on each
        /// ChooseEnemy pass.
        /// </summary>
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

        #region IATowerFUNCTIONS
        /// <summary>
        /// Adds the enemy, ignoring duplicates, then moves to ChooseAction, which lifts the machine
        /// out of Init on the first sighting. The switch is ignored if the machine is already in
        /// ChooseAction.
        /// </summary>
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

        /// <summary>
        /// Clearing the target before the removal means the next ChooseAction finds no target for a
        /// unit that has left the sphere.
        /// </summary>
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
