/*
 * Runs a server-side boss brain on a state machine, with an enrage phase. When health first falls
 * to half of its maximum, the boss enters Enrage once: it plays an animation, raises its run
 * speed, and unlocks skills 3, 4 and 5. Skills 4 and 5 use their own timers, which UpdateActions
 * counts down, and not the shared cooldown slots. ChooseAction and Move check the same priority
 * list: target loss, enrage, skill 4, skills 1, 2 and 3, skill 5, attack, chase. Several skill
 * states clear setTarget, so the next choice goes back to SearchTarget and picks a target again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using StateMachine;

public class IASkeletonBoss : SimpleIA {
    [Header("SKills Settings.")]
    [Header("SKill slot 0")]
    public short skill_1;
    public float minDistanceToLaunchSkill1;
    public float maxDistanceToLaunchSkill1;
    public float skill1RecuperationTime = 2;


    [Header("SKill slot 1")]
    public short skill_2;
    public float minDistanceToLaunchSkill2;
    public float maxDistanceToLaunchSkill2;
    public float skill2RecuperationTime = 2;


    [Header("SKill slot 2")]
    public short skill_3;
    public float minDistanceToLaunchSkill3;
    public float maxDistanceToLaunchSkill3;
    public float skill3RecuperationTime = 2;

    [Header("SKill slot 3")]
    [Space]
    public short skill_4;
    /// <summary>
    /// Set once health reaches half of the maximum. Nothing here sets it back to false, so the
    /// enrage branch fires at most once.
    /// </summary>
    private bool _enrage;
    /// <summary>
    /// Seconds copied into _skill4Coldown each time Skill4 fires.
    /// </summary>
    public float skill_4Coldown;
    public float minDistanceToLaunchSkill4;
    public float maxDistanceToLaunchSkill4;
    public float skill4RecuperationTime = 2;


    [Header("SKill slot 4")]
    [Space]
    public short skill_5;
    public float skill_5Coldown;

    /// <summary>
    /// Health threshold for skill 4. Start sets it to half of the maximum: a maximum of 1000 gives
    /// 500.
    /// </summary>
    internal float lifePartValueTrigger;
    /// <summary>
    /// Counts down in UpdateActions; skill 4 is ready at zero or below.
    /// </summary>
    private float _skill4Coldown;
    public float minDistanceToLaunchSkill5;
    public float maxDistanceToLaunchSkill5;
    /// <summary>
    /// Skill 5 timer, counted and checked the same way as _skill4Coldown.
    /// </summary>
    private float _skill5Coldown;
    public float skill5RecuperationTime = 2;

    void Start() {
        // Only the server runs the AI; other instances remove this component before any state
        // exists.
        if (!hero.Observer().isServer) {
            Destroy(gameObject.GetComponent<IASkeletonBoss>());
            return;
        }
        // Computed once here, so later changes to the maximum health do not move the threshold.
        lifePartValueTrigger = Hero().GetMaxPoint() / 2;
        enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
        enemyNavMesh.speed = Hero().GetRunSpeed() / 2;
        characterTeam = hero.Observer().characterTeam;
        fsm = StateMachine<States>.Initialize(this, States.Init);
    }

    /// <summary>
    /// Each call subtracts Time.deltaTime only while a timer is positive, so a timer can end
    /// slightly below zero. For example, 0.01 minus 0.02 gives -0.01, which still counts as ready.
    /// </summary>
    public override void UpdateActions() {
        if (_skill4Coldown > 0)
            _skill4Coldown -= Time.deltaTime;

        if (_skill5Coldown > 0)
            _skill5Coldown -= Time.deltaTime;
    }

    #region States

    // Init
    IEnumerator Init_Enter() {
        // A short pause before the first target search.
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }

    // SearchTarget
    void SearchTarget_Update() {
        // Keeps searching every update until a living target is set, then moves to ChooseAction.
        if (setTarget == null || targetHeroComponent.IsDead()) {
            if (searchByDistance)
                FindTargetByDistance(searchEnemyRadius);
            else SetRandomEnemyTarget();

        } else fsm.ChangeState(States.ChooseAction);
    }

    // ChooseAction
    void ChooseAction_Enter() {
        // The first matching branch wins. Skill 4 needs the enrage, the ability to act, its own
        // timer, and health at or below lifePartValueTrigger. Skill 3 also needs the enrage. Skill
        // 5 needs the enrage, the ability to act, its window and its timer, but no energy. If
        // nothing fits, it attacks, moves when at or beyond attakRange, or re-enters ChooseAction.
        if (setTarget == null || targetHeroComponent.IsDead()) fsm.ChangeState(States.SearchTarget);
        else if (!_enrage && Hero().GetPoint() <= Hero().GetMaxPoint() / 2) {
            // The flag is set before the switch, so returning from Enrage cannot trigger it again.
            _enrage = true;
            fsm.ChangeState(States.Enrage);
        }
        else if (_enrage && Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && Hero().GetPoint() <= lifePartValueTrigger)
            fsm.ChangeState(States.Skill4);
        else if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1  && hero._skill.coldownSlots[0] <= 0  && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost)))
            fsm.ChangeState(States.Skill1);
        else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 &&  c.skillManager.coldownSlots[1] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost)))
            fsm.ChangeState(States.Skill2);
         else if (_enrage && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && c.skillManager.coldownSlots[2] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost)))
            fsm.ChangeState(States.Skill3);
        else if (Hero().Controller().CanMakeAction() && _enrage && skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0)
            fsm.ChangeState(States.Skill5);
        
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
            fsm.ChangeState(States.Attack);
        else if (TargetDistance() >= attakRange)
            fsm.ChangeState(States.Move);
        else
            fsm.ChangeState(States.ChooseAction);
    }


    /// <summary>
    /// Has no fallback branch, so an in-range target with the attack still recovering keeps the
    /// boss here until one condition holds.
    /// </summary>
    void ChooseAction_Update() {
        if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
            fsm.ChangeState(States.Attack);
        else if (TargetDistance() >= attakRange)
            fsm.ChangeState(States.Move);

    }


    // Move
    void Move_Enter() {
        // Move_Exit turns both back off when the state is left.
        hero.Controller().setAnimation_Running(true);
        enemyNavMesh.isStopped(false);
    }

    /// <summary>
    /// Checks the same priorities as ChooseAction_Enter on every physics step, with death checked
    /// first. A zero run speed with attakRange of 3 or more attacks in place. The agent steers
    /// toward the target only when nothing else fires.
    /// </summary>
    void Move_FixedUpdate() {
        if (Hero().IsDead())
            fsm.ChangeState(States.Dead);
        else if (setTarget == null || targetHeroComponent.IsDead())
            fsm.ChangeState(States.SearchTarget);
        else if (!_enrage && Hero().GetPoint() <= Hero().GetMaxPoint() / 2) {
            // The same one-time enrage trigger as in ChooseAction_Enter, so the enrage can start
            // in the middle of a chase.
            _enrage = true;
            fsm.ChangeState(States.Enrage);
        }
        else if (_enrage && Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && Hero().GetPoint() <= lifePartValueTrigger)
            fsm.ChangeState(States.Skill4);
        else if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1  && hero._skill.coldownSlots[0] <= 0  && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost)))
            fsm.ChangeState(States.Skill1);
        else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 &&  c.skillManager.coldownSlots[1] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost)))
            fsm.ChangeState(States.Skill2);
        else if (_enrage && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 &&  c.skillManager.coldownSlots[2] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost)))
            fsm.ChangeState(States.Skill3);
        else if (Hero().Controller().CanMakeAction() && _enrage && skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0)
            fsm.ChangeState(States.Skill5);
     
        else if (hero.GetRunSpeed() == 0 && attakRange >= 3)
            fsm.ChangeState(States.Attack);
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
            fsm.ChangeState(States.Attack);

        else
            MoveToPosition(setTarget.transform.position);
    }

    /// <summary>
    /// Stops the agent and the run animation whenever Move ends.
    /// </summary>
    private void Move_Exit() {
        hero.Controller().setAnimation_Running(false);
        enemyNavMesh.isStopped(true);
    }

    // Attack
    IEnumerator Attack_Enter() {
        // A positive _attackSpeed blocks the Attack branches until it falls to zero or below.
        _attackSpeed = attackSpeed;
        ApplyAttack();
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }

    // Skill1 
    IEnumerator Skill1_Enter() {
      
        // Slot index 0 matches the cooldown and energy checks that allowed skill 1.
        hero.Observer().CallCmd_HeroSkill(skill_1, 0);

        yield return new WaitForSeconds(skill1RecuperationTime);
        // Cleared after the wait, so the next ChooseAction_Enter goes to SearchTarget.
        setTarget = null;
        fsm.ChangeState(States.ChooseAction);
    }
    // Skill2
    IEnumerator Skill2_Enter() {
        // Picks a target just before casting, then clears it at once, before the recovery wait.
        FindTargetByDistance(searchEnemyRadius);
        hero.Observer().CallCmd_HeroSkill(skill_2, 1);
        setTarget = null;
        yield return new WaitForSeconds(skill2RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    // Skill3
    IEnumerator Skill3_Enter() {
        // The same order as Skill2: pick a target, cast with slot index 2, then clear the target.
        FindTargetByDistance(searchEnemyRadius);
        hero.Observer().CallCmd_HeroSkill(skill_3, 2);
        setTarget = null;

        yield return new WaitForSeconds(skill3RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    // Skill4
    IEnumerator Skill4_Enter() {
        _enrage = true;
        // The timer starts at cast time, so UpdateActions counts it down during the recovery wait.
        _skill4Coldown = skill_4Coldown;

        hero.Observer().CallCmd_HeroSkill(skill_4, 1);

        yield return new WaitForSeconds(skill4RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    // Skill5
    IEnumerator Skill5_Enter() {

        // Starts the timer before the cast, the same way as for skill 4.
        _skill5Coldown = skill_5Coldown;
        FindTargetByDistance(searchEnemyRadius);


        hero.Observer().CallCmd_HeroSkill(skill_5, 1);
        // Cleared right after casting, so the next choice searches for a target again.
        setTarget = null;
        yield return new WaitForSeconds(skill5RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    // Stuned
    void Stuned_Enter() {
        enemyNavMesh.isStopped(true);
        enemyNavMesh.setDestination(transform.position);
        // Clearing the target here means leaving by way of ChooseAction still leads to
        // SearchTarget.
        setTarget = null;
    }

    void Stuned_Update() {
        if (!hero.IsStuned())
            if (searchByDistance)
                fsm.ChangeState(States.SearchTarget);
            else
                fsm.ChangeState(States.ChooseAction);

    }


    // Enrage
    IEnumerator Enrage_Enter() {
        // Plays the enrage animation for other clients, then waits 2 seconds before the speed
        // changes.
        Hero().Observer().CallRpc_EnRageAnimation();   
        
        yield return new WaitForSeconds(2);

        Debug.Log("Enrage_Enter");
        // The run speed becomes 6, and the movement change runs as a coroutine on this component.
        hero.SetRunSpeed(6);
        StartCoroutine(hero.Controller().ModifyMovement(6, 999999));
        yield return new WaitForSeconds(1);
        // Waits one more second, then resumes the normal choice loop with _enrage already set.
        fsm.ChangeState(States.ChooseAction);
    }


    // Dead
    void Dead_Enter() {
        // Stops the agent while the boss is dead.
        enemyNavMesh.isStopped(true);
    }

    void Dead_Update() {
        // Once the hero is alive again it returns to ChooseAction with the agent stopped;
        // Move_Enter restarts it.
        if (!hero.IsDead()) {
            fsm.ChangeState(States.ChooseAction);
            enemyNavMesh.isStopped(true);
        }
    }
    #endregion State Callbacks
}
