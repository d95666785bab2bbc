/*
 * Runs a state-machine AI for a boss on the server only, choosing each step between retargeting, a
 * one-time enrage, three distance-gated skills, a basic attack and chasing. Start builds the
 * machine in Init, which moves to SearchTarget, then ChooseAction. ChooseAction and Move send
 * control out to Attack, Skill1-3 or Enrage, and each of those returns to ChooseAction after a
 * timed wait. Move_Enter and Move_Exit start and stop the NavMeshAgent, so leaving Move by any
 * path halts the agent. The private _enrage flag is shared by the decision methods and gates both
 * the enrage transition and the third skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StateMachine;
using UnityEngine.AI;

public class IABossRock : SimpleIA
{
    [Header("SKills Settings.")]
    [Header("SKill slot 0")]
    public short skill_1;
    public float minDistanceToLaunchSkill1;
    public float maxDistanceToLaunchSkill1;

    [Header("SKill slot 1")]
    public short skill_2;
    public float minDistanceToLaunchSkill2;
    public float maxDistanceToLaunchSkill2;

    [Header("SKill slot 2")]
    public short skill_3;
    public float minDistanceToLaunchSkill3;
    public float maxDistanceToLaunchSkill3;


    /// <summary>
    /// Set once, the first time health falls to half of max or less; after that the enrage branch
    /// never fires again and the third skill becomes eligible.
    /// </summary>
    private bool _enrage;

    /// <summary>
    /// Seconds each skill coroutine waits after casting before it hands control back to
    /// ChooseAction.
    /// </summary>
    public float skill1RecuperationTime = 2;
    public float skill2RecuperationTime = 2;
    public float skill3RecuperationTime = 2;




    void Start()
    {
        // On a non-server instance Start returns before fsm is created, so none of the state
        // methods run there.
        if (!hero.Observer().isServer)
        {
            Destroy(this.gameObject.GetComponent<IAScorpion>());
            return;
        }

        enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
        // The agent moves at half the hero's run speed, e.g. a run speed of 8 gives an agent speed
        // of 4.
        enemyNavMesh.speed = this.Hero().GetRunSpeed() / 2; ;
        characterTeam = hero.Observer().characterTeam;

        fsm = StateMachine<States>.Initialize(this, States.Init);
    }


    public override void UpdateActions()
    {
    }

    IEnumerator Init_Enter()
    {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }

    /// <summary>
    /// Runs every frame until a living target exists; searchByDistance picks between a radius
    /// search and a random enemy.
    /// </summary>
    void SearchTarget_Update()
    {
        if (setTarget == null || targetHeroComponent.IsDead())
        {
            if(searchByDistance)
            {
                FindTargetByDistance(searchEnemyRadius);
            }
            else
            {
                SetRandomEnemyTarget();               
            }

        }
        else
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }


    /// <summary>
    /// Branches are checked in priority order and the first match wins: retarget, enrage, skill 1,
    /// 2, 3, basic attack, then move.
    /// </summary>
    void ChooseAction_Enter()
    {
        if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (!_enrage && this.Hero().GetPoint() <= this.Hero().GetMaxPoint() / 2)
        {
            _enrage = true;
            fsm.ChangeState(States.Enrage);
        }
        else if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && this.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[1]).energyCost)
        {
            fsm.ChangeState(States.Skill2);
        }
        else if (_enrage && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && this.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[2]).energyCost)
        {
            fsm.ChangeState(States.Skill3);
        }
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (TargetDistance() >= attakRange)
        {
            fsm.ChangeState(States.Move);
        }
        else
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }
    /// <summary>
    /// Only attack or move are checked here, so a target in range while the attack is still cooling
    /// keeps the machine polling in this state.
    /// </summary>
    void ChooseAction_Update()
    {
        if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (TargetDistance() >= attakRange)
        {
            fsm.ChangeState(States.Move);
        }
    }




    void Move_Enter()
    {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }
    /// <summary>
    /// Uses the same priority as ChooseAction_Enter, with a death check first and a zero-run-speed
    /// case added; if nothing matches, it re-paths to the target on each physics step.
    /// </summary>
    void Move_FixedUpdate()
    {
        if (this.Hero().IsDead())
        {
            fsm.ChangeState(States.Dead);
        }
        else if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (!_enrage && this.Hero().GetPoint() <= this.Hero().GetMaxPoint() / 2)
        {
            _enrage = true;
            fsm.ChangeState(States.Enrage);
        }
        else if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && this.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[1]).energyCost)
        {
            fsm.ChangeState(States.Skill2);
        }
        else if (_enrage && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && this.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[2]).energyCost)
        {
            fsm.ChangeState(States.Skill3);
        }
        else if (hero.GetRunSpeed() == 0 && attakRange >= 3)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else
        {
            MoveToPosition(setTarget.transform.position);
        }
    }
    void Move_Exit()
    {
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.isStopped(enemyNavMesh, true);
    }




    /// <summary>
    /// Setting _attackSpeed blocks the attack branches until it runs down again; the coroutine
    /// holds the state for attackSpeed seconds.
    /// </summary>
    IEnumerator Attack_Enter()
    {
        _attackSpeed = attackSpeed;
        ApplyAttack();
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill1_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_1, 0);
        yield return new WaitForSeconds(skill1RecuperationTime);
        // With setTarget cleared, the first check in ChooseAction_Enter sends the machine back to
        // SearchTarget.
        setTarget = null;
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill2_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_2, 1);
        // The target is cleared before the wait, and a radius search is run after ChooseAction has
        // been requested.
        setTarget = null;
        yield return new WaitForSeconds(skill2RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
        FindTargetByDistance(searchEnemyRadius);
    }

    IEnumerator Skill3_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_3, 2);
        setTarget = null;
        yield return new WaitForSeconds(skill3RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
        FindTargetByDistance(searchEnemyRadius);
    }




    void Stuned_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        // Setting the destination to the boss's own position keeps the agent from resuming its old
        // path once it is unstopped.
        NavigationExtension.setDestination(enemyNavMesh, this.transform.position);
        setTarget = null;
    }
    void Stuned_Update()
    {
        if (!hero.IsStuned())
        {
            if (searchByDistance)
            {
                fsm.ChangeState(States.SearchTarget);
            }
            else
            {
                fsm.ChangeState(States.ChooseAction);
            }
        }
    }





    /// <summary>
    /// Plays the enrage RPC, waits 2 s, raises run speed to 6 and starts the movement modifier,
    /// then returns to ChooseAction 1 s later.
    /// </summary>
    IEnumerator Enrage_Enter()
    {
        this.Hero().Observer().CallRpc_EnRageAnimation();
        yield return new WaitForSeconds(2);
        Debug.Log("Enrage_Enter");
        hero.SetRunSpeed(6);
        StartCoroutine(hero.Controller().ModifyMovement(6, 999999f));
        yield return new WaitForSeconds(1);
        fsm.ChangeState(States.ChooseAction);
        FindTargetByDistance(searchEnemyRadius);
    }


    void Dead_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }
    /// <summary>
    /// Once the hero is alive again, decisions resume with the agent still stopped.
    /// </summary>
    void Dead_Update()
    {
        if (!hero.IsDead())
        {
            fsm.ChangeState(States.ChooseAction);
            NavigationExtension.isStopped(enemyNavMesh, true);
        }
    }
}
