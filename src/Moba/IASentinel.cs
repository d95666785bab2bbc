/*
 * Server-side AI for a unit that guards a home point, fights opposing units that enter its sight
 * trigger, and walks back home when it leaves its area or runs out of threats. OnActivate records
 * the home position, spawns the sight trigger, takes the observer's NavMeshAgent and starts the
 * state machine. The trigger then feeds enemiesSeen through SetEnemy and RemoveEnemy, and each
 * SetEnemy call pushes the machine into ChooseAction, which dispatches to ChooseEnemy, Attack,
 * Move or SentinelReturn. The sentinelReturning and sentinelResting flags are shared by the states
 * and by Update, which grants full immunity and shows the immune particles while either is set;
 * Regeneration heals only during that immunity. fsm is created only in OnActivate on the server,
 * so every state change depends on that call having run there.
 */
using StateMachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    //Nunca debe de ser un NetworkBehaviour
    public class IASentinel : HeroActions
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
            /// <summary>
            /// One-frame stopover used by Repeat so that ChooseAction can be entered again from
            /// itself.
            /// </summary>
            RepeatState,
            SentinelReturn,
            MeleeAction,
            RangeAction,
            EndGame,
        }

        #region
        //Get Parameters IA
        public HeroIA hero;
        /// <summary>
        /// Cached from hero._status in OnActivate and null until then, which is why Update and
        /// Regeneration test it before use.
        /// </summary>
        Stats heroStats;
        #endregion

        #region
        //Set Parameters IA
        public float RangeView = 4;
        /// <summary>
        /// Compared with TargetDistance, which measures the gap between collider edges, so 2 means
        /// two units of space between the two bodies, not between their centres.
        /// </summary>
        public float attackRange = 2;

        /// <summary>
        /// Kept squared (12 * 12 = 144) so OutOfArea compares against sqrMagnitude without a square
        /// root: a sentinel 13 units from home gives 169 &gt; 144 and is out of area.
        /// </summary>
        [Header("Area del Sentinela")]
        public float sqrSentinelArea = 12 * 12;
        /// <summary>
        /// Fraction of max HP added per regeneration tick: with 1000 max HP that is 25 HP about
        /// every 0.25 s while immune.
        /// </summary>
        public float percentRegeneration = 0.025f;
        /// <summary>
        /// Instantiated as a child in OnActivate; TriggerSentinel.Init sets its sphere radius from
        /// RangeView.
        /// </summary>
        public TriggerSentinel trigger_prefab;
        public ImmuneEffect immuneEffect_prefab;
        /// <summary>
        /// Created only in Start on the server, so it is null on clients, where this component is
        /// disabled.
        /// </summary>
        private ImmuneEffect immuneEffect;

        [Tooltip("Maxima distancia para prefereir atacar a un player ante otro enemigo inferior")]
        public float playerAttackMaxRange = 3;

        private TriggerSentinel trigger;
        /// <summary>
        /// Set on entering SentinelReturn and cleared within 1 unit of home; while true,
        /// ChooseAction always picks SentinelReturn, so new enemies cannot pull the sentinel back
        /// mid-walk.
        /// </summary>
        public bool sentinelReturning;
        /// <summary>
        /// True after activation and after every return home; only QuitResting clears it, when an
        /// attack or a move is chosen.
        /// </summary>
        public bool sentinelResting;

        /// <summary>
        /// Seconds per attack: both the value the cooldown is reset to and the wait inside
        /// Attack_Enter.
        /// </summary>
        public float attackSpeed = 1;
        /// <summary>
        /// Cooldown counter run down in Update; ChooseAction allows an attack only once it is at or
        /// below 0.
        /// </summary>
        internal float _attackSpeed;

        /// <summary>
        /// The agent lives on the observer object, not on this component's object.
        /// </summary>
        UnityEngine.AI.NavMeshAgent nav;
        /// <summary>
        /// Home point captured at activation; every area check and every return trip is measured
        /// from it.
        /// </summary>
        Vector3 posOrigin;
        /// <summary>
        /// Mirrored into Controller().target by Target and RemoveTarget; change it through those so
        /// both stay in step.
        /// </summary>
        public Hero enemyTarget;
        /// <summary>
        /// Filled by the trigger; may hold dead or destroyed heroes until ClearEnemyEmpty prunes
        /// them.
        /// </summary>
        public List<Hero> enemiesSeen = new List<Hero>();

        /// <summary>
        /// Once set by EventEndGame, ChooseAction_Enter returns at once, so no further decisions
        /// are made.
        /// </summary>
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
        /// Only the server runs this AI; on clients the component is disabled. The death
        /// subscription sits outside the server check, so clients subscribe as well.
        /// </summary>
        void Start()
        {
            if (NetworkServer.active)
            {
                enabled = true;
                immuneEffect = Instantiate(immuneEffect_prefab);
                immuneEffect.Init(Hero());
            }
            else
                enabled = false;

            hero.observer.eventHeroDead += OnSentinelDead;
        }

        /// <summary>
        /// Enlarges the observer's capsule collider to radius 1.5 and height 5.
        /// </summary>
        public override void OnInstantiate()
        {
            var capsuleCollider = hero.Observer().GetComponent<CapsuleCollider>();
            capsuleCollider.radius = 1.5f;
            capsuleCollider.height = 5;
        }

        /// <summary>
        /// Looks up the killer by netId among all observers: a player killer gets triggerAutoRevive
        /// and a named message, any other killer a generic one. It stops at the first match, and no
        /// match posts nothing.
        /// </summary>
        private void OnSentinelDead(DataHeroDead obj)
        {
            foreach (var observer in HeroContend.instance.AllObservers())
            {
                if (observer.netId.Value == obj.netId_killer)
                {
                    NetObserverPlayer player = observer as NetObserverPlayer;
                    if (player != null)
                    {
                        player.triggerAutoRevive = true;
                        NoteMessageController.AddMessage("¡" + player.nickName + " eliminó al Centinela del bosque!", TypeNoteMessage.advertencia, TypeDelay.muyLento);
                    }
                    else
                    {
                        NoteMessageController.AddMessage("¡El Centinela del bosque fue eliminado!", TypeNoteMessage.advertencia, TypeDelay.muyLento);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Regeneration starts before heroStats is assigned below; its first pass sees null and
        /// just yields a frame. The trigger is created before fsm, but physics trigger callbacks
        /// come later in the frame, after fsm exists.
        /// </summary>
        public override void OnActivate()
        {
            if (NetworkServer.active)
            {

                StartCoroutine(Regeneration());
                posOrigin = transform.position;

                trigger = Instantiate(trigger_prefab, transform);
                trigger.Init(this);
                nav = hero.Observer().GetComponent<UnityEngine.AI.NavMeshAgent>();
                // A stopping distance of 0 makes the agent head for the exact destination, so the
                // one-unit home check in SentinelReturn_FixedUpdate can be met.
                NavigationExtension.stoppingDistance(nav, 0f);
                fsm = StateMachine<States>.Initialize(this);
                heroStats = hero._status;
                sentinelResting = true;
                // Paired with the removal in OnDestroy so a destroyed sentinel is not called at
                // game end.
                GameEvent.AddEventEndGame(EventEndGame);
            }
        }

        void OnDestroy()
        {
            GameEvent.RemoveEventEndGame(EventEndGame);
        }

        /// <summary>
        /// After the switch to EndGame the flag blocks any later entry into ChooseAction, such as
        /// one queued by Repeat or by the end of Attack_Enter, from restarting the behaviour.
        /// </summary>
        private void EventEndGame(int team_victory)
        {
            ChangeState(States.EndGame);
            isEndGame = true;
        }

        /// <summary>
        /// Every frame it checks for immunity; while immune and below max HP it adds mhp *
        /// percentRegeneration, e.g. 500 of 2000 HP becomes 550, then waits 0.25 s before the next
        /// tick.
        /// </summary>
        IEnumerator Regeneration()
        {
            while (true)
            {
                if (heroStats && heroStats.inmuneAll)
                {
                    var hp = Hero().GetPoint();
                    var mhp = Hero().GetMaxPoint();
                    if (hp < mhp)
                    {
                        Hero().SetPoint(hp + (mhp * percentRegeneration));
                    }
                    yield return new WaitForSeconds(0.25f);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Does nothing until the base class marks the component activated. A dead hero clears the
        /// target, stops all actions, enters Dead and removes the state machine and this component
        /// in the same frame.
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

            // The counter stops falling once below zero, so it rests at a small negative value
            // that satisfies the <= 0 test in ChooseAction.
            if (_attackSpeed >= 0)
                _attackSpeed -= Time.deltaTime;


            //Manejar la Efectos y las inmunidad del Centinela
            if (heroStats)
            {
                // Immunity follows the flags: on while returning or resting, off otherwise. The
                // particle RPC is sent only when the emission state differs, so it is not sent
                // every frame.
                if (!heroStats.inmuneAll)
                {
                    if (sentinelReturning || sentinelResting)
                    {
                        heroStats.inmuneAll = true;
                        if (!immuneEffect.isEmiting)
                            immuneEffect.Rpc_Emit(true);
                    }
                }
                else if (heroStats.inmuneAll)
                {
                    if (!sentinelReturning && !sentinelResting)
                    {
                        heroStats.inmuneAll = false;
                        if (immuneEffect.isEmiting)
                            immuneEffect.Rpc_Emit(false);
                    }
                }
            }

        }

        /// <summary>
        /// True if any seen enemy is still alive, or if a current target exists and is dead. When
        /// false and not resting, ChooseAction sends the sentinel home.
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
        /// Removes the state machine runner and this component but keeps the GameObject; the inner
        /// calls pass an argument, so they bind to Object.Destroy rather than to this method.
        /// </summary>
        private void Destroy()
        {
            Destroy(GetComponent<StateMachineRunner>());
            Destroy(this);
        }

        /// <summary>
        /// Squared distance from home; callers compare it with 1 (within one unit) or with
        /// sqrSentinelArea.
        /// </summary>
        internal float sqrOrigenDistance()
        {
            return (posOrigin - transform.position).sqrMagnitude;
        }

        /// <summary>
        /// Edge-to-edge gap: centre distance minus both collider radii. Centres 5 apart with radii
        /// 0.5 and 1.5 give 3, beyond attackRange 2, so ChooseAction picks Move. It can go negative
        /// when the bodies overlap, and it returns 0 when HasEnemy is false, which may also clear a
        /// dead target.
        /// </summary>
        internal float TargetDistance()
        {
            if (!HasEnemy)
                return 0f;

            return (enemyTarget.transform.position - transform.position).magnitude - (enemyTarget.GetRadiusCollider() + hero.GetRadiusCollider());
        }
        #region Start
        /// <summary>
        /// Waits 0.1 s and makes no transition; SetEnemy moves the machine on to ChooseAction when
        /// the trigger reports an enemy.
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
        /// <summary>
        /// Stops the running animation and halts the agent, leaving the unit idle in place.
        /// </summary>
        private void EndGame_Enter()
        {
            hero.Controller().setAnimation_Running(false);
            NavigationExtension.isStopped(nav, true);
        }
        #endregion

        #region ChooseAction
        /// <summary>
        /// Checks in order, first match wins: leaving or outside the area, then a non-resting
        /// sentinel with no threat, both go home; no target goes to ChooseEnemy; a cooled-down
        /// target within range is attacked; a target at or beyond range is chased; otherwise, in
        /// range but cooling down, it re-checks next frame. A resting sentinel with nobody in sight
        /// cycles through ChooseEnemy and RepeatState every frame.
        /// </summary>
        void ChooseAction_Enter()
        {
            if (isEndGame) return;

            if (sentinelReturning || OutOfArea())
                ChangeState(States.SentinelReturn);
            else if (!sentinelResting && !HasThreat())
                ChangeState(States.SentinelReturn);
            else if (!HasEnemy)
                ChangeState(States.ChooseEnemy);
            else if (_attackSpeed <= 0 && TargetDistance() <= attackRange)
            {
                // Leaving the resting state lets Update drop immunity, so the sentinel can be hurt
                // once it engages.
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
        /// A chase re-checked every physics step. Leaving the area hands control back to
        /// ChooseAction, which sends the sentinel home. A target within range goes straight to
        /// Attack without checking _attackSpeed. With no target it re-chooses if anyone is pending;
        /// otherwise it walks home. A disabled agent drops to Init.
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
                // A squared distance above 1 means more than one unit from home.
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
        /// Halts the agent so it does not keep walking during Attack or any other state.
        /// </summary>
        void Move_Exit()
        {
            hero.Controller().setAnimation_Running(false);
            NavigationExtension.isStopped(nav, true);
        }
        #endregion

        #region SentinelReturn
        /// <summary>
        /// Setting sentinelReturning makes Update grant immunity for the whole walk home.
        /// </summary>
        void SentinelReturn_Enter()
        {
            sentinelReturning = true;
            hero.Controller().setAnimation_Running(true);
            NavigationExtension.isStopped(nav, false);
        }

        void SentinelReturn_FixedUpdate()
        {
            // Within one unit of home: returning ends and resting begins, so immunity holds
            // without a gap.
            if (sqrOrigenDistance() <= 1)
            {
                sentinelReturning = false;
                sentinelResting = true;
                ChangeState(States.ChooseAction);
            }
            else
            {
                MoveToPosition(posOrigin);
            }
        }

        void SentinelReturn_Exit()
        {
            hero.Controller().setAnimation_Running(false);
            NavigationExtension.isStopped(nav, true);
        }

        #endregion

        #region ChooseEnemy
        /// <summary>
        /// Picks a random live enemy. With none left, returning to ChooseAction is deferred by a
        /// frame so an empty list does not bounce between ChooseAction and ChooseEnemy within one
        /// frame.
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
        /// Resets the cooldown, strikes once and holds the state for attackSpeed seconds. With
        /// attackSpeed 1 the next ChooseAction comes after about 1 s, when the counter is near 0
        /// and another attack can follow.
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
        /// ChangeState ignores a switch to the current state, so re-running a state needs a
        /// one-frame hop through RepeatState.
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
        /// <summary>
        /// A request for the state already active is dropped, so its Enter handler does not run
        /// again.
        /// </summary>
        private void ChangeState(States state)
        {
            if (fsm.State == state)
                return;

            fsm.ChangeState(state);
        }

        private void QuitResting()
        {
            if (sentinelResting)
            {
                sentinelResting = false;
            }
        }

        private bool OutOfArea()
        {
            return sqrOrigenDistance() > sqrSentinelArea;
        }
        #endregion

        public override bool ApplySkill(int id_skill_button)
        {
            return false;
        }

        /// <summary>
        /// Does nothing without CanMakeSomething or enough energy for a normal attack, although
        /// Attack_Enter has already reset the cooldown. c.attackNumber runs 1, 2, 3 and then back
        /// to 1, because a value above 3 resets to 1; it also restarts at 1 if c.timeToreset has
        /// reached 0 by the next call.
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

        /// <summary>
        /// Only sets the destination; the agent moves only while the Enter handlers have un-stopped
        /// it.
        /// </summary>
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

        /// <summary>
        /// Counts raw entries, including dead or destroyed heroes not yet pruned by
        /// ClearEnemyEmpty.
        /// </summary>
        public bool PendingEnemy
        {
            get
            {
                return enemiesSeen.Count != 0;
            }
        }

        /// <summary>
        /// This getter has a side effect: a dead target is cleared through RemoveTarget before the
        /// check. A destroyed target also reads as false, through Unity's object truth test.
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

        /// <summary>
        /// Expects a non-null enemy, since it reads enemy.gameObject.
        /// </summary>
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
        /// Prunes first, then picks uniformly; Random.Range with ints excludes the upper bound, so
        /// with 3 entries the index is 0, 1 or 2.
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
        /// Stepping i back after RemoveAt re-checks the element that slid into the freed slot.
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


        /// <summary>
        /// Called when a hero leaves the sight trigger; losing the current target clears it as
        /// well.
        /// </summary>
        public void RemoveEnemy(Hero hero)
        {
            if (enemyTarget == hero)
                RemoveTarget();

            enemiesSeen.Remove(hero);
        }

        /// <summary>
        /// Adds the hero and forces a decision; if the machine is already in ChooseAction, the
        /// guard in ChangeState makes this only an addition.
        /// </summary>
        public void SetEnemy(Hero hero)
        {
            NewEnemyHero(hero);
            ChangeState(States.ChooseAction);
        }

        /// <summary>
        /// Keeps enemiesSeen free of duplicates, so a hero that re-enters is not counted twice.
        /// </summary>
        private void NewEnemyHero(Hero tc)
        {
            if (!enemiesSeen.Contains(tc))
                enemiesSeen.Add(tc);
        }
        #region Gizmos
        /// <summary>
        /// Scene-view drawing: the line to the target is coloured by team 0 or any other team,
        /// magenta marks the path home during play, and the wire sphere has radius sqrt(144) = 12
        /// around the current position, not around home.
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
            Gizmos.DrawWireSphere(this.transform.position, Mathf.Sqrt(sqrSentinelArea));
        }
        #endregion

    }
}
