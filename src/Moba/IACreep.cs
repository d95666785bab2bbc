/*
 * Server-side AI for a lane creep: a state machine keyed by States takes it from following the
 * lane to picking, chasing and hitting enemies. A child TriggerCreep feeds it lane points through
 * SetPath and opponents through SetEnemy and RemoveEnemy, which fill enemiesSeen and force a new
 * ChooseAction. Creeps coordinate through the menace lists: SetTarget registers the attacker on
 * the target creep, and the count of attackers decides which creeps are free or penned when a
 * target is chosen or changed. Update runs the attack cooldown and handles death and stuns, and
 * the end-game event freezes the creep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using StateMachine;

namespace Moba {
    public class IACreep : HeroActions {

        public HeroIA hero;
        public TriggerCreep trigger_prefab;
        /// <summary>
        /// Instance of trigger_prefab created as a child in OnActivate; its sphere radius is taken
        /// from RangeView.
        /// </summary>
        private TriggerCreep trigger;

        /// <summary>
        /// Seconds left before the next attack; Attack_Enter sets it to attackSpeed and Update
        /// counts it down while it is not negative.
        /// </summary>
        internal float _attackSpeed;

        public PathTeam pathTeam;
        public TriggerPath currentPath;
        /// <summary>
        /// Agent taken from the observer's object; MoveToPosition steers it and the Move state
        /// starts and stops it.
        /// </summary>
        private NavMeshAgent nav;

        public float RangeView = 4;
        public float attackRange = 2;
        /// <summary>
        /// Compared with the raw center distance to a player target in IsEnemyPlayerOut; beyond it
        /// the creep drops the player if a free creep is available.
        /// </summary>
        [Tooltip("Maxima distancia para prefereir atacar a un player ante otro enemigo inferior")]
        public float playerAttackMaxRange = 3;
        /// <summary>
        /// Lane branch adopted from the first PathTeam met; -1 until then.
        /// </summary>
        public int idBranch = -1;
        public float attackSpeed = 1;

        /// <summary>
        /// Opponents reported by the trigger; destroyed or dead entries can stay here until
        /// ClearEnemyEmpty or RemoveEnemy takes them out.
        /// </summary>
        public List<Hero> enemiesSeen = new List<Hero>();
        public Hero enemyTarget;
        /// <summary>
        /// Creeps that currently have this creep as their target; the attacker's SetTarget and
        /// RemoveTargetMenace add and remove them.
        /// </summary>
        public List<IACreep> menace = new List<IACreep>();

        private bool isEndGame = false;

        private StateMachine<States> fsm;
        public enum States {
            Init,
            ChooseAction,
            ChooseEnemy,
            Move,
            Rotate,
            Attack,
            Stuned,
            Wound,
            Enrage,
            Dead,
            RepeatState,
            MeleeAction,
            RangeAction,
            EndGame
        }

        public override Hero Hero() {
            return hero;
        }

        public int CharacterTeam {
            get {
                return hero.Observer().characterTeam;
            }
        }

        public override void OnActivate() {

            // Only the server runs the AI; on clients the component removes itself before it
            // creates the trigger or subscribes to anything.
            if (!NetworkServer.active) {
                Destroy(this);
                return;
            }

            trigger = Instantiate(trigger_prefab, transform);
            trigger.Init(this);
            nav = hero.Observer().GetComponent<NavMeshAgent>();
            nav.stoppingDistance(0);
            hero._skill.attackDestructionDistance = MobaController.instance.creepMaxDistanceAttack;
            fsm = StateMachine<States>.Initialize(this, States.Init);

            // Paired with RemoveEventEndGame in OnDestroy.
            GameEvent.AddEventEndGame(EventEndGame);
        }

        private void OnDestroy() {
            GameEvent.RemoveEventEndGame(EventEndGame);
        }

        
        private void EventEndGame(int team_victory) {
            // EndGame_Enter stops the agent and the running animation; the flag then makes any
            // later ChooseAction entry do nothing.
            ChangeState(States.EndGame);
            isEndGame = true;
        }

        private void Update() {

            if (!activated) return;

            // On death: clear the target, stop, enter Dead so Dead_Enter frees the lane slot, then
            // remove the state machine runner and this component; the return skips the rest of the
            // frame.
            if (hero.IsDead()) {
                RemoveTarget();
                c.StopAll();
                ChangeState(States.Dead);
                Destroy();
                return;
            }

            // The countdown stops once it goes below zero, so it ends at a small negative value,
            // which still passes the <= 0 check in ChooseAction.
            if (_attackSpeed >= 0) {
                _attackSpeed -= Time.deltaTime;
            }

            // This runs every frame while stunned; ChangeState ignores the repeated request, so
            // Stuned is entered only once.
            if (hero.IsStuned()) {
                c.StopAll();
                ChangeState(States.Stuned);
            }
        }

        private void Destroy() {
            Destroy(GetComponent<StateMachineRunner>());
            Destroy(this);
        }

        /// <summary>
        /// Gap between the collider surfaces: center distance minus both radii. Centers 5 apart
        /// with radii 0.5 and 0.4 give 4.1. Returns 0 when there is no target.
        /// </summary>
        internal float TargetDistance() {
            if (!HasEnemy) return 0;
            return (enemyTarget.transform.position - transform.position).magnitude - (enemyTarget.GetRadiusCollider() + hero.GetRadiusCollider());
        }

        /// <summary>
        /// Waits briefly and stays in Init; the creep leaves Init when SetPath assigns a lane point
        /// or SetEnemy forces ChooseAction.
        /// </summary>
        private IEnumerator Init_Enter() {
            
            yield return new WaitForSeconds(.1f);

            
        }

        private void Dead_Enter() {
            // Releases the slot this creep holds on its current lane point, keyed by instance id.
            if (currentPath) {
                currentPath.RemovePosition(gameObject.GetInstanceID());
            }
        }

        private void EndGame_Enter() {
            hero.Controller().setAnimation_Running(false);
            nav.isStopped(true);
        }

        #region estado elegir acciones
        /// <summary>
        /// Checks run in order. No live target, or a better one needed, goes to ChooseEnemy.
        /// Cooldown over and within attackRange goes to Attack. At or beyond attackRange goes to
        /// Move. Otherwise the creep is in range but still cooling down, and it re-enters this
        /// state through RepeatState. With attackRange 2, a gap of 1.5 and 0.3 s of cooldown left,
        /// the last branch is taken.
        /// </summary>
        private void ChooseAction_Enter() {
            if (isEndGame) return;
            if (!HasEnemy) {
                ChangeState(States.ChooseEnemy);
            } else if (NeedChangeEnemy()) {
                ChangeState(States.ChooseEnemy);
            } else if (_attackSpeed <= 0 && TargetDistance() <= attackRange) {
                ChangeState(States.Attack);
            } else if (TargetDistance() >= attackRange) {
                ChangeState(States.Move);
            } else {
                RepeatState(States.ChooseAction);
            }
        }
        #endregion

        #region estado movimiento
        private void Move_Enter() {
            hero.Controller().setAnimation_Running(true);
            nav.isStopped(false);
        }
        /// <summary>
        /// On each physics step: chase the target and switch to Attack once within attackRange.
        /// With no target but seen enemies, go back to ChooseAction. Otherwise walk to this creep's
        /// slot on the current lane point, or fall back to Init when there is none.
        /// </summary>
        private void Move_FixedUpdate() {

            if (Hero().IsDead()) {
                ChangeState(States.Dead);
                return;
            }


            if (HasEnemy) {
                if (TargetDistance() <= attackRange) {
                    ChangeState(States.Attack);
                    return;
                }
                MoveToPosition(enemyTarget.transform.position);
            } else if (PendingEnemy) {
                ChangeState(States.ChooseAction);
            } else if (currentPath) {
                MoveToPosition(currentPath.GetPosition(gameObject.GetInstanceID()));
            } else {
                ChangeState(States.Init);
            }
        }
        /// <summary>
        /// Every exit from Move halts the agent and stops the running animation.
        /// </summary>
        private void Move_Exit() {
            hero.Controller().setAnimation_Running(false);
            nav.isStopped(true);
        }
        #endregion

        #region estado elegir nuevo enemigo
        /// <summary>
        /// With no candidate it goes to Move, which follows the lane until the trigger reports
        /// something.
        /// </summary>
        private void ChooseEnemy_Enter() {
            Hero newEnemy = SelectEnemy();
            if (newEnemy) {
                SetTarget(newEnemy);
                ChangeState(States.ChooseAction);
            } else {
                ChangeState(States.Move);
            }
        }
        #endregion

        #region estado ataque
        /// <summary>
        /// Starts the cooldown, strikes once, waits attackSpeed seconds and then decides again.
        /// </summary>
        private IEnumerator Attack_Enter() {
            _attackSpeed = attackSpeed;
            ApplyAttack();
            yield return new WaitForSeconds(attackSpeed);
            ChangeState(States.ChooseAction);
        }
        #endregion

        /// <summary>
        /// ChangeState ignores a change to the current state, so re-entering a state passes through
        /// RepeatState for one frame: ChooseAction, then RepeatState, then ChooseAction on the next
        /// frame, which runs its Enter again.
        /// </summary>
        private void RepeatState(States stateRepeat) {
            StartCoroutine(Repeat(stateRepeat));
        }

        private IEnumerator Repeat(States stateRepeat) {
            ChangeState(States.RepeatState);
            yield return null;
            ChangeState(stateRepeat);
        }

        private void ChangeState(States state) {
            // Requests for the current state are dropped, so the Enter methods do not restart;
            // RepeatState exists to get around this.
            if (fsm.State == state) return;
            fsm.ChangeState(state);
        }

        public override bool ApplySkill(int id_skill_button) {
            return false;
        }

        public override void ApplyAttack() {
            // Attacks only when the creep can act, is not displaced, and has energy of at least
            // the normal attack cost.
            if (CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost) {
                // que actue 3 vez bien
                if (c.attackNumber > 3) {
                    c.attackNumber = 1;
                    c.timeToreset = 2;
                }

                // tiempo para reinciar de 0
                if (c.timeToreset <= 0) {
                    c.attackNumber = 1;
                    c.timeToreset = 2;
                }

                // Sends the current number in the sequence, then resets the 2-second window and
                // advances the counter.
                hero.Observer().CallCmd_HeroAttack(c.attackNumber);
                c.timeToreset = 2;
                c.attackNumber++;
            }
        }

        internal void MoveToPosition(Vector3 position) {
            nav.destination = position;
        }

        public override void UpdateActions() {

        }

        public bool CanMakeSomething() {
            return c.CanMakeAction() && !c.displace;
        }

        public void SetPath(TriggerPath pointPath) {

            // The first lane point adopts its parent PathTeam and branch; after that, points of
            // another branch are ignored.
            if (pointPath) {
                if (!pathTeam) {
                    pathTeam = pointPath.transform.parent.GetComponent<PathTeam>();
                    idBranch = pathTeam.idBranch;
                } else if (pointPath.Branch() != idBranch) {
                    return;
                }

                // Releases the old slot before taking the next point from the PathTeam.
                if (currentPath) currentPath.RemovePosition(gameObject.GetInstanceID());
                currentPath = pathTeam.Next(pointPath);
                if (currentPath) {
                    // Only a creep still in Init starts walking; other states keep running, and
                    // Move reads currentPath when it resumes.
                    if (fsm.State == States.Init) {
                        ChangeState(States.Move);
                    }
                } else {
                    ChangeState(States.Init);
                }
            }
        }

        public bool PendingEnemy { get { return enemiesSeen.Count != 0; } }
        /// <summary>
        /// Reading this has a side effect: a dead target is cleared, on the controller as well.
        /// </summary>
        public bool HasEnemy {
            get {
                if (enemyTarget && enemyTarget.IsDead()) {
                    RemoveTarget();
                }
                return enemyTarget;
            }
        }
        /// <summary>
        /// Mirrors the target onto the controller's target field.
        /// </summary>
        private void Target(Hero enemy) {
            enemyTarget = enemy;
            hero.Controller().target = enemyTarget.gameObject;
        }
        private void RemoveTarget() {
            enemyTarget = null;
            hero.Controller().target = null;
        }
        /// <summary>
        /// Prefers an enemy creep that nobody targets. Otherwise it prunes destroyed and dead
        /// entries and picks a random seen enemy, or returns null when none remain.
        /// </summary>
        private Hero SelectEnemy() {

            // elijir persona libre
            Hero hero = GetFreeCreep();
            if (hero) return hero;

            // limpiar lista de vacios
            ClearEnemyEmpty();

            return (enemiesSeen.Count == 0) ? null : enemiesSeen[Random.Range(0, enemiesSeen.Count - 1)];
        }
        private Hero GetFreeCreep() {
            // buscar si existe un creep libre
            foreach (Hero hero in enemiesSeen) {
                if (hero && !hero.IsDead()) {
                    if (IsCreepEnemyFree(hero)) {
                        return hero;
                    }
                }
            }
            return null;
        }
        private void SetTarget(Hero enemy) {
            // Same target: nothing changes, so the menace lists are not touched twice.
            if (enemyTarget == enemy) return;
            RemoveTargetMenace();
            IACreep creep = enemy.GetComponent<IACreep>();
            if (creep) {
                creep.AddMenace(this);
            }
            Target(enemy);
        }
        private bool IsCreepEnemyFree(Hero hero) {
            IACreep creep = hero.GetComponent<IACreep>();
            if (creep)
                return creep.CountMenace() == 0;
            return false;
        }
        private void ClearEnemyEmpty() {
            // Removing at i shifts the next entry into i, so i-- makes the loop check that index
            // again.
            for (int i = 0; i < enemiesSeen.Count; i++) {
                if (!enemiesSeen[i] || enemiesSeen[i].IsDead()) {
                    enemiesSeen.RemoveAt(i);
                    i--;
                }
            }
        }
        public void RemoveEnemy(Hero hero) {
            if (enemyTarget == hero) RemoveTarget();
            enemiesSeen.Remove(hero);
        }
        public void SetEnemy(Hero hero) {
            NewEnemyHero(hero);
            // Forces a new decision; this has no effect if the creep is already in ChooseAction.
            ChangeState(States.ChooseAction);
        }
        private void NewEnemyHero(Hero tc) {
            if (!enemiesSeen.Contains(tc)) {
                enemiesSeen.Add(tc);
            }
        }
        private void RemoveTargetMenace() {
            if (!enemyTarget) return;
            IACreep creepTarget = enemyTarget.GetComponent<IACreep>();
            if (creepTarget) {
                creepTarget.menace.Remove(this);
            }
        }
        /// <summary>
        /// Runs on the targeted creep, with its attacker as the argument. The attacker is added
        /// once. If this creep's own target already has two or more attackers while the attacker
        /// has fewer, this creep turns to fight the attacker instead.
        /// </summary>
        private void AddMenace(IACreep creep) {
            if (creep && creep.hero && !creep.hero.IsDead()) {
                if (!menace.Contains(creep)) {
                    menace.Add(creep);

                    if (IsCreepPenned(enemyTarget) && !IsCreepPenned(creep.hero)) {
                        SetTarget(creep.hero);
                    }
                }
            }
        }

        private bool IsCreepPenned(Hero hero) {
            if (hero) {
                IACreep creep = hero.GetComponent<IACreep>();
                if (creep) {
                    // Penned means two or more live attackers.
                    return creep.CountMenace() >= 2;
                }
            }
            return false;
        }

        private int CountMenace() {
            // Prunes destroyed or dead attackers first, so the count covers live ones only.
            ClearMenaceEmpty();
            return menace.Count;
        }

        private void ClearMenaceEmpty() {
            for (int i = 0; i < menace.Count; i++) {
                if (!menace[i] || !menace[i].hero || menace[i].hero.IsDead()) {
                    menace.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// A switch is wanted only when a free creep exists to switch to, and the current target is
        /// penned, is a player beyond playerAttackMaxRange, or is a structure to leave.
        /// </summary>
        private bool NeedChangeEnemy() {
            if (IsCreepPenned(enemyTarget) || IsEnemyPlayerOut() || NeedForgetStructure()) {
                Hero hero = GetFreeCreep();
                if (hero) {
                    return true;
                }
            }
            return false;
        }

        private bool IsEnemyPlayerOut() {
            if (enemyTarget) {
                HeroActionsPlayer player = enemyTarget.GetComponent<HeroActionsPlayer>();
                if (player) {
                    // Uses the center distance without the collider radii, unlike TargetDistance.
                    if ((player.transform.position - transform.position).magnitude > playerAttackMaxRange) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For a tower or cristal target: leave it when two or more creeps attack this one, or when
        /// a single attacker is not a tower, cristal or build.
        /// </summary>
        private bool NeedForgetStructure() {
            if (!HasEnemy) return false;
            if (!enemyTarget.GetComponent<IATower>() && !enemyTarget.GetComponent<IACristal>()) return false;
            ClearMenaceEmpty();
            if (menace.Count == 0) return false;
            if (menace.Count == 1) {
                return !menace[0].GetComponent<IATower>() && !menace[0].GetComponent<IACristal>() && !menace[0].GetComponent<IABuild>();
            }
            return true;
        }

        private void OnDrawGizmos() {
            if (HasEnemy) {
                // Editor line to the target, in one color for team 0 and another for any other
                // team.
                if(CharacterTeam == 0) {
                    Gizmos.color = new Color(255 / 255f, 62 / 255f, 68 / 255f);
                } else {
                    Gizmos.color = new Color(38 / 255f, 110 / 255f, 255 / 255f);
                }
                Gizmos.DrawLine(transform.position, enemyTarget.transform.position);
            }
        }
    }
}
