/*
 * Runs a server-side enemy brain on a state machine. After a short Init delay it looks for a
 * target, then ChooseAction and Move pick the first action whose checks pass. Skill slots 0, 1 and
 * 2 are tried in that order, each needing a distance window, a free cooldown slot and enough
 * energy; after them come the basic attack, then chasing with the NavMeshAgent. Attack and skill
 * states wait a fixed time and go back to ChooseAction. Stuned and Dead hold the agent still until
 * the hero recovers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using StateMachine;

public class IAScorpion : SimpleIA {


    [Header("SKills Settings.")]
    [Header("SKill slot 0")]
    public short skill_1;
    /// <summary>
    /// The window is exclusive on both ends: with min 2 and max 8, a target at exactly 8 cannot
    /// trigger skill 1.
    /// </summary>
    public float minDistanceToLaunchSkill1;
    public float maxDistanceToLaunchSkill1;
    /// <summary>
    /// Seconds Skill1_Enter waits after casting before it chooses again.
    /// </summary>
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

  

    void Start() {
        // Only the server runs the AI; other instances remove this component and return before fsm
        // exists, so no state handler runs there.
        if (!hero.Observer().isServer) {
            Destroy(gameObject.GetComponent<IAScorpion>());
            return;
        }
        enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
        // The agent moves at half the hero's run speed: a run speed of 6 gives an agent speed of
        // 3.
        enemyNavMesh.speed = Hero().GetRunSpeed() / 2;
        characterTeam = hero.Observer().characterTeam;
        fsm = StateMachine<States>.Initialize(this, States.Init);
    }



    #region States

    // Init
    IEnumerator Init_Enter() {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }

    // SearchTarget
    void SearchTarget_Update() {
        // A target counts as lost when it is null or dead. The search repeats every update until
        // one is set, then hands over to ChooseAction.
        if (setTarget == null  || targetHeroComponent.IsDead()) {
            if (searchByDistance)
                FindTargetByDistance(searchEnemyRadius);
            else SetRandomEnemyTarget();
            
        } else fsm.ChangeState(States.ChooseAction);
    }

    // ChooseAction
    void ChooseAction_Enter() {
        // Skills take priority over the basic attack. The attack needs _attackSpeed at or below
        // zero and both the straight and path distances within attakRange. A target at or beyond
        // attakRange leads to Move. Any other case, such as in range with the attack not ready,
        // re-enters ChooseAction.
        if (setTarget == null || targetHeroComponent.IsDead()) fsm.ChangeState(States.SearchTarget);
        else if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1  && hero._skill.coldownSlots[0] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost)))
            fsm.ChangeState(States.Skill1);
        else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && c.skillManager.coldownSlots[1] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost)))
            fsm.ChangeState(States.Skill2);
        else if (skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && c.skillManager.coldownSlots[2] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost)))
            fsm.ChangeState(States.Skill3);

        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
            fsm.ChangeState(States.Attack);
        else if (TargetDistance() >= attakRange)
            fsm.ChangeState(States.Move);
        else
            fsm.ChangeState(States.ChooseAction);
    }

    void ChooseAction_Update() {
        // While the machine stays in ChooseAction, it attacks when ready and otherwise always
        // moves, even when the target is already within range.
        Debug.Log("ChooseAction_Update");
        if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
            fsm.ChangeState(States.Attack);
        else if (TargetDistance() >= attakRange)
            fsm.ChangeState(States.Move);
        else fsm.ChangeState(States.Move);
    }


    // Move
    void Move_Enter() {
        // Move_Exit undoes both steps, so any state reached from Move starts with the agent
        // stopped and the run animation off.
        hero.Controller().setAnimation_Running(true);
        enemyNavMesh.isStopped(false);
    }

    /// <summary>
    /// Runs every physics step, so the checks are redone each tick before steering. Death comes
    /// first, then target loss, then skills, then attack, and the agent steers toward the target
    /// only when none of them fires. A hero with zero run speed and attakRange of 3 or more attacks
    /// from wherever it stands.
    /// </summary>
    void Move_FixedUpdate() {
        if (Hero().IsDead())
            fsm.ChangeState(States.Dead);
        else if (setTarget == null || targetHeroComponent.IsDead())
            fsm.ChangeState(States.SearchTarget);
        else if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1  && hero._skill.coldownSlots[0] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost)))
            fsm.ChangeState(States.Skill1);
        else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && c.skillManager.coldownSlots[1] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost)))
            fsm.ChangeState(States.Skill2);
        else if (skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && c.skillManager.coldownSlots[2] <= 0 && ((hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost)))
            fsm.ChangeState(States.Skill3);

        else if (hero.GetRunSpeed() == 0 && attakRange >= 3)
            fsm.ChangeState(States.Attack);
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
            fsm.ChangeState(States.Attack);
        else
            MoveToPosition(setTarget.transform.position);
    }

    private void Move_Exit() {
        hero.Controller().setAnimation_Running(false);
        enemyNavMesh.isStopped(true);
    }

    // Attack
    IEnumerator Attack_Enter() {
        // A positive _attackSpeed blocks every Attack branch until it falls back to zero or below.
        _attackSpeed = attackSpeed;
        ApplyAttack();
        // Holds the Attack state for attackSpeed seconds so that the next choice comes after the
        // swing.
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }

    // Skill1 
    IEnumerator Skill1_Enter() {
        // Slot index 0 matches the coldownSlots[0] and idSkillButton[0] checks that allowed this
        // cast.
        hero.Observer().CallCmd_HeroSkill(skill_1, 0);
        yield return new WaitForSeconds(skill1RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
        // Runs after the switch back, so the target is picked again once the recovery wait ends.
        FindTargetByDistance(searchEnemyRadius);
    }
    // Skill2
    IEnumerator Skill2_Enter() {
       
        hero.Observer().CallCmd_HeroSkill(skill_2, 1);
        yield return new WaitForSeconds(skill2RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
        FindTargetByDistance(searchEnemyRadius);
    }

    // Skill3
    IEnumerator Skill3_Enter() {
       
        hero.Observer().CallCmd_HeroSkill(skill_3, 2);
        yield return new WaitForSeconds(skill3RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
        FindTargetByDistance(searchEnemyRadius);
    }

    // Stuned
    void Stuned_Enter() {
        // Setting the destination to its own position, besides stopping, keeps the agent from
        // resuming the old path.
        enemyNavMesh.isStopped(true);
        enemyNavMesh.setDestination(transform.position);
    }

    void Stuned_Update() {
        // Leaves only once the stun ends. With searchByDistance set it re-searches first;
        // otherwise it goes straight to choosing.
        if (!hero.IsStuned())
            if (searchByDistance)
                fsm.ChangeState(States.SearchTarget);
            else
                fsm.ChangeState(States.ChooseAction);

    }


    // Dead
    void Dead_Enter() {
        enemyNavMesh.isStopped(true);
    }

    void Dead_Update() {
        // Once the hero is alive again it returns to ChooseAction. The agent stays stopped until
        // Move_Enter restarts it.
        if (!hero.IsDead()) {
            fsm.ChangeState(States.ChooseAction);
            enemyNavMesh.isStopped(true);
        }
    }

    #endregion State Callbacks
}
