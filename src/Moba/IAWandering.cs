/*
 * Server-side AI for a roaming unit that holds a home point, fights opposing units reported by its
 * TriggerWandering and walks back when it leaves its area or has no threat. It follows the same
 * state flow as IASentinel: OnActivate records home, creates the trigger, takes the observer's
 * NavMeshAgent and starts the machine, and SetEnemy drives it into ChooseAction. The returning and
 * resting flags here only steer ChooseAction; this class has no immunity, regeneration, immune
 * effect or death announcement. fsm exists only after OnActivate on the server, so state changes
 * depend on that call.
 */
using StateMachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class IAWandering : HeroActions
    {
        public enum States
        {
            Init,
            ChooseAction,
            ChooseEnemy,
            Move,
            Rotate,
            Attack,
            Wound,
            Enrage,
            Dead,
            RepeatState,
            /// <summary>
            /// Walking-home state, the counterpart of IASentinel's SentinelReturn.
            /// </summary>
            ReturnOrigin,
            MeleeAction,
            RangeAction,
            EndGame,
        }

        #region
        //Get Parameters IA
        public HeroIA hero;
        #endregion

        #region
        //Set Parameters IA
        public float RangeView = 4;
        /// <summary>
        /// Checked against TargetDistance, an edge-to-edge gap, not a distance between centres.
        /// </summary>
        public float attackRange = 2;
        /// <summary>
        /// Squared radius of 12; OutOfArea compares sqrMagnitude to it, so 13 units from home (169
        /// &gt; 144) counts as outside.
        /// </summary>
        [Header("Area del Wandering")]
        public float sqrWanderingArea = 12 * 12;
        public TriggerWandering trigger_prefab;

        private TriggerWandering trigger;
        /// <summary>
        /// While true, ChooseAction always keeps the unit heading home.
        /// </summary>
        public bool returningOrigin;
        /// <summary>
        /// Set at activation and on arrival home; while set, ChooseAction does not send the unit
        /// home for lack of threat.
        /// </summary>
        public bool restingInOrigin;

        public float attackSpeed = 1;
        /// <summary>
        /// Cooldown counter run down in Update; an attack is allowed only once it is at or below 0.
        /// </summary>
        internal float _attackSpeed;

        UnityEngine.AI.NavMeshAgent nav;
        /// <summary>
        /// Home point captured at activation; used by OutOfArea and every return trip.
        /// </summary>
        Vector3 posOrigin;
        public Hero enemyTarget;
        /// <summary>
        /// May hold dead or destroyed heroes until ClearEnemyEmpty prunes them.
        /// </summary>
        public List<Hero> enemiesSeen = new List<Hero>();

        bool isEndGame = false;
        #endregion

        #region
        //Set Parameters of the StateMachine
        private StateMachine<States> fsm;
        #endregion

        public override Hero Hero()
        {
            return hero;
        }

        public int CharacterTeam
        {
            get
            {
                return hero.Observer().characterTeam;
            }

        }

        /// <summary>
        /// On clients the component is disabled, and OnActivate skips its setup there too.
        /// </summary>
        void Start()
        {
            if (NetworkServer.active)
                enabled = true;
            else
                enabled = false;
        }

        public override void OnActivate()
        {
            if (NetworkServer.active)
            {
                // Home is wherever the unit stands at activation.
                posOrigin = transform.position;

                trigger = Instantiate(trigger_prefab, transform);
                trigger.Init(this);
                nav = hero.Observer().GetComponent<UnityEngine.AI.NavMeshAgent>();
                // Zero stopping distance lets the agent reach within the one-unit home check.
                NavigationExtension.stoppingDistance(nav, 0f);
                fsm = StateMachine<States>.Initialize(this);
                restingInOrigin = true;
                GameEvent.AddEventEndGame(EventEndGame);
            }
        }

        void OnDestroy()
        {
            GameEvent.RemoveEventEndGame(EventEndGame);
        }

        /// <summary>
        /// isEndGame then blocks any later ChooseAction entry from restarting the behaviour.
        /// </summary>
        private void EventEndGame(int team_victory)
        {
            ChangeState(States.EndGame);
            isEndGame = true;
        }

        /// <summary>
        /// Waits for activation; on death it clears the target, stops actions, enters Dead and
        /// removes the runner and this component, then runs down the attack cooldown.
        /// </summary>
        void Update()
        {
            #region FSM STATE
            if (!activated)
                return;

            if (hero.IsDead())
            {
                RemoveTarget();
                c.StopAll();
                ChangeState(States.Dead);
                Destroy();
                return;
            }

            #endregion

            if (_attackSpeed >= 0)
                _attackSpeed -= Time.deltaTime;
        }

        /// <summary>
        /// Alive seen enemies, or a current target that is dead, count as a threat; false sends a
        /// non-resting unit home.
        /// </summary>
        public bool HasThreat()
        {
            foreach (var hero in enemiesSeen)
            {
                if (hero && !hero.IsDead())
                    return true;
            }

            if (enemyTarget && enemyTarget.IsDead())
                return true;

            return false;
        }

        /// <summary>
        /// Removes the runner and this component, not the GameObject; the inner calls bind to
        /// Object.Destroy.
        /// </summary>
        private void Destroy()
        {
            Destroy(GetComponent<StateMachineRunner>());
            Destroy(this);
        }

        internal float sqrOrigenDistance()
        {
            return (posOrigin - transform.position).sqrMagnitude;
        }

        /// <summary>
        /// Centre distance minus both radii: centres 4 apart with radii 1 and 1 give 2, exactly
        /// attackRange, which allows an attack once cooled down. It returns 0 without a target.
        /// </summary>
        internal float TargetDistance()
        {
            if (!HasEnemy)
                return 0f;

            return (enemyTarget.transform.position - transform.position).magnitude - (enemyTarget.GetRadiusCollider() + hero.GetRadiusCollider());
        }
        #region Start
        /// <summary>
        /// Idles 0.1 s; leaving Init waits for SetEnemy.
        /// </summary>
        IEnumerator Init_Enter()
        {
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        #region Dead
        void Dead_Enter()
        {

        }
        #endregion

        #region End Game
        private void EndGame_Enter()
        {
            hero.Controller().setAnimation_Running(false);
            NavigationExtension.isStopped(nav, true);
        }
        #endregion

        #region ChooseAction
        /// <summary>
        /// Order: returning or outside the area goes home; not resting with no threat goes home; no
        /// target picks one; cooled-down and in range attacks; at or beyond range chases; otherwise
        /// it re-checks next frame.
        /// </summary>
        void ChooseAction_Enter()
        {
            if (isEndGame) return;

            if (returningOrigin || OutOfArea())
                ChangeState(States.ReturnOrigin);
            else if (!restingInOrigin && !HasThreat())
                ChangeState(States.ReturnOrigin);
            else if (!HasEnemy)
                ChangeState(States.ChooseEnemy);
            else if (_attackSpeed <= 0 && TargetDistance() <= attackRange)
            {
                QuitResting();
                ChangeState(States.Attack);
            }
            else if (TargetDistance() >= attackRange || OutOfArea())
            {
                QuitResting();
                ChangeState(States.Move);
            }
            else
                RepeatState(States.ChooseAction);
        }
        #endregion

        #region Move
        void Move_Enter()
        {
            hero.Controller().setAnimation_Running(true);
            NavigationExtension.isStopped(nav, false);
        }

        /// <summary>
        /// Per physics step: leaving the area defers to ChooseAction, a target in range goes to
        /// Attack without a cooldown check, no target re-chooses or walks home, and a disabled
        /// agent drops to Init.
        /// </summary>
        void Move_FixedUpdate()
        {
            if (Hero().IsDead())
                ChangeState(States.Dead);
            else if (OutOfArea())
                ChangeState(States.ChooseAction);
            else if (HasEnemy)
            {
                if (TargetDistance() <= attackRange)
                    ChangeState(States.Attack);
                else
                    MoveToPosition(enemyTarget.transform.position);
            }
            else if (PendingEnemy)
                ChangeState(States.ChooseAction);
            else if (nav.enabled)
            {
                if (sqrOrigenDistance() > 1)
                {
                    MoveToPosition(posOrigin);
                }
                else
                {
                    ChangeState(States.ChooseAction);
                }
            }
            else
                ChangeState(States.Init);
        }

        /// <summary>
        /// Halts the agent when the chase ends.
        /// </summary>
        void Move_Exit()
        {
            hero.Controller().setAnimation_Running(false);
            NavigationExtension.isStopped(nav, true);
        }
        #endregion

        #region ReturnOrigin
        void ReturnOrigin_Enter()
        {
            // Marks the trip so ChooseAction keeps choosing ReturnOrigin until arrival.
            returningOrigin = true;
            hero.Controller().setAnimation_Running(true);
            NavigationExtension.isStopped(nav, false);
        }

        void ReturnOrigin_FixedUpdate()
        {
            // Within one unit of home the trip ends and resting starts before re-deciding.
            if (sqrOrigenDistance() <= 1)
            {
                returningOrigin = false;
                restingInOrigin = true;
                ChangeState(States.ChooseAction);
            }
            else
            {
                MoveToPosition(posOrigin);
            }
        }

        void ReturnOrigin_Exit()
        {
            hero.Controller().setAnimation_Running(false);
            NavigationExtension.isStopped(nav, true);
        }

        #endregion

        #region ChooseEnemy
        /// <summary>
        /// Random live pick; with none, the return to ChooseAction waits a frame via RepeatState.
        /// </summary>
        void ChooseEnemy_Enter()
        {
            var enemy = SelectEnemy();
            if (enemy)
            {
                SetTarget(enemy);
                ChangeState(States.ChooseAction);
            }
            else
                RepeatState(States.ChooseAction);
        }
        #endregion

        #region Attack
        /// <summary>
        /// Sets the cooldown, strikes and stays here attackSpeed seconds before re-deciding.
        /// </summary>
        IEnumerator Attack_Enter()
        {
            _attackSpeed = attackSpeed;
            ApplyAttack();
            yield return new WaitForSeconds(attackSpeed);
            ChangeState(States.ChooseAction);
        }

        #endregion

        #region RepeatState
        /// <summary>
        /// Needed because ChangeState ignores the current state; the hop through RepeatState lasts
        /// one frame.
        /// </summary>
        void RepeatState(States stateRepeat)
        {
            StartCoroutine(Repeat(stateRepeat));
        }

        IEnumerator Repeat(States stateRepeat)
        {
            ChangeState(States.RepeatState);
            yield return null;
            ChangeState(stateRepeat);
        }
        #endregion

        #region Subrutines
        private void ChangeState(States state)
        {
            if (fsm.State == state)
                return;

            fsm.ChangeState(state);
        }

        private void QuitResting()
        {
            if (restingInOrigin)
                restingInOrigin = false;
        }

        private bool OutOfArea()
        {
            return sqrOrigenDistance() > sqrWanderingArea;
        }
        #endregion

        public override bool ApplySkill(int id_skill_button)
        {
            return false;
        }

        /// <summary>
        /// Needs CanMakeSomething and enough energy. c.attackNumber cycles 1, 2, 3, 1 and also
        /// restarts at 1 when c.timeToreset has reached 0; each sent attack re-arms c.timeToreset
        /// to 2.
        /// </summary>
        public override void ApplyAttack()
        {
            if (CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
            {
                if (c.attackNumber > 3)
                {
                    c.attackNumber = 1;
                    c.timeToreset = 2;
                }

                if (c.timeToreset <= 0)
                {
                    c.attackNumber = 1;
                    c.timeToreset = 2;
                }

                hero.Observer().CallCmd_HeroAttack(c.attackNumber);
                c.timeToreset = 2;
                c.attackNumber++;
            }
        }

        internal void MoveToPosition(Vector3 position)
        {
            nav.destination = position;
        }

        public override void UpdateActions()
        {
        }

        public bool CanMakeSomething()
        {
            return c.CanMakeAction() && !c.displace;
        }

        public bool PendingEnemy
        {
            get
            {
                return enemiesSeen.Count != 0;
            }
        }

        /// <summary>
        /// Clears a dead target as a side effect before answering.
        /// </summary>
        public bool HasEnemy
        {
            get
            {
                if (enemyTarget && enemyTarget.IsDead())
                    RemoveTarget();
                return enemyTarget ? true : false;
            }
        }

        private void Target(Hero enemy)
        {
            enemyTarget = enemy;
            hero.Controller().target = enemyTarget.gameObject;
        }
        private void RemoveTarget()
        {
            enemyTarget = null;
            hero.Controller().target = null;
        }

        /// <summary>
        /// Prunes, then picks an index in 0..Count-1.
        /// </summary>
        private Hero SelectEnemy()
        {
            ClearEnemyEmpty();

            if (enemiesSeen.Count == 0)
                return null;

            int rand = UnityEngine.Random.Range(0, enemiesSeen.Count);
            return enemiesSeen[rand];
        }

        private void SetTarget(Hero enemy)
        {
            if (enemyTarget == enemy)
                return;
            Target(enemy);
        }

        /// <summary>
        /// The i-- revisits the element shifted into the removed slot.
        /// </summary>
        private void ClearEnemyEmpty()
        {
            for (int i = 0; i < enemiesSeen.Count; i++)
            {
                if (!enemiesSeen[i] || enemiesSeen[i].IsDead())
                {
                    enemiesSeen.RemoveAt(i);
                    i--;
                }

            }
        }


        public void RemoveEnemy(Hero hero)
        {
            if (enemyTarget == hero)
                RemoveTarget();

            enemiesSeen.Remove(hero);
        }

        /// <summary>
        /// Adds the hero and forces a decision unless already in ChooseAction.
        /// </summary>
        public void SetEnemy(Hero hero)
        {
            NewEnemyHero(hero);
            ChangeState(States.ChooseAction);
        }

        private void NewEnemyHero(Hero tc)
        {
            if (!enemiesSeen.Contains(tc))
                enemiesSeen.Add(tc);
        }
        #region Gizmos
        /// <summary>
        /// Colours the target line by team 0 versus others, draws the home line in play mode, and
        /// draws a sphere of radius 12 around the current position.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (HasEnemy)
            {
                if (CharacterTeam == 0)
                    Gizmos.color = new Color(1, 0.24f, 0.27f);
                else
                    Gizmos.color = new Color(0.15f, 0.43f, 1);

                Gizmos.DrawLine(transform.position, enemyTarget.transform.position);
            }
            if (Application.isPlaying)
            {
                Gizmos.color = Color.magenta;
                Gizmos.DrawLine(transform.position, posOrigin);
            }
            Gizmos.DrawWireSphere(this.transform.position, Mathf.Sqrt(sqrWanderingArea));

        }
        #endregion

    }
}
