/*
 * Base server-side hero AI: a state machine finds an enemy hero, walks to it with a NavMeshAgent
 * and attacks on a timer, and it provides the helpers IAHero builds on. OnActivate sets up the
 * agent and state machine on the server and removes the HeroActions component elsewhere. Update
 * counts down coverTime and the attack timer, forces the Dead or Stuned state, then calls
 * UpdateActions. Targets are live Player-tagged objects from another team, picked at random or as
 * the nearest within a radius, and are also handed to the controller. Attacks and skills are sent
 * as commands through the hero's observer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using StateMachine;
using UnityEngine.AI;
using System;

public class SimpleIA : HeroActions
{
    /// <summary>
    /// Backing component returned by Hero(); its observer provides network role, team and skill
    /// buttons.
    /// </summary>
    public HeroIA hero;
    /// <summary>
    /// characterTeam is copied from the observer in OnActivate and used to skip teammates when
    /// gathering enemies.
    /// </summary>
    [Header("Character Team")]
    internal short characterTeam;

    [Header("Search ByDistance")]
    public bool searchByDistance;
    public float searchEnemyRadius = 15;
    public GameObject setTarget;
    internal NavMeshAgent enemyNavMesh;
    internal GameObject[] heroesInScene;
    [Header("Attack setting")]
    public float stopingDistance = 1.2f;
    public float attakRange = 2;
    public float attackSpeed = 1;
    /// <summary>
    /// Counts down from attackSpeed in Update; an attack is allowed once it reaches zero or below.
    /// </summary>
    internal float _attackSpeed;
    /// <summary>
    /// Squared search radius used by FindTargetByDistance.
    /// </summary>
    internal float _distanceToGoForTarget;

    internal StateMachine<States> fsm;

    /// <summary>
    /// Rebuilt from scratch on every target search.
    /// </summary>
    [SerializeField]
    internal List<GameObject> enemys = new List<GameObject>();

    internal Hero targetHeroComponent;
    internal Vector3 diference, diference2;
    internal SkillManager skillManager { get { return c.skillManager; } }

    public enum States
    {
        Init,
        SearchTarget,
        ChooseAction,
        Move,
        Rotate,
        Attack,
        Stuned,
        Wound,
        Enrage,
        Dead,
        Cover,
        AvoidDamage,
        GoForRune,
        GoForLifeRune,
        MeleeAction,
        RangeAction,
        Skill1,
        Skill2,
        Skill3,
        Skill4,
        Skill5
    }

    /// <summary>
    /// Last path distance read, returned while no agent is set.
    /// </summary>
    private float _lastDistance = 100;
    /// <summary>
    /// Counted down in Update while at or above zero; cover by distance waits for it to drop to
    /// zero or below.
    /// </summary>
    public float coverTime = 4;
    internal int attackInSamePosition = 4;

    public override Hero Hero()
    {
        return hero;
    }

    /// <summary>
    /// Server-only setup. The stopping distance is applied before the state machine starts, and a
    /// target assigned beforehand gets its Hero component cached for the IsDead checks.
    /// </summary>
    public override void OnActivate()
    {
        if (hero.Observer().isServer == true)
        {
            enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
            characterTeam = hero.Observer().characterTeam;
            NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
            if (setTarget)
            {
                targetHeroComponent = setTarget.GetComponent<Hero>();
            }
            fsm = StateMachine<States>.Initialize(this, States.Init);
        }
        else
        {
            Destroy(gameObject.GetComponent<HeroActions>());
        }
    }

    /// <summary>
    /// Dead is checked first and returns early, so a dead hero's timers do not run. A stun also
    /// forces the Stuned state, but the frame continues to UpdateActions.
    /// </summary>
    void Update()
    {
        if (!activated) { return; }

        if (hero.IsDead() == true)
        {
            c.StopAll();
            fsm.ChangeState(States.Dead);
            return;
        }
        else if(coverTime >= 0)
        coverTime -= Time.deltaTime;


        if (_attackSpeed >= 0)
        {
            _attackSpeed -= Time.deltaTime;
        }
        if (hero.IsStuned() == true)
        {
            c.StopAll();
            fsm.ChangeState(States.Stuned);
        }
        UpdateActions();
    }
    /// <summary>
    /// Straight-line distance to the target, or 0 with no target; 0 counts as within attack range,
    /// so callers check setTarget first.
    /// </summary>
    internal float TargetDistance()
    {
        return setTarget ? (setTarget.transform.position - transform.position).magnitude : 0;
    }
    /// <summary>
    /// Distance left along the agent's current path; as a path length it can exceed the
    /// straight-line distance around obstacles.
    /// </summary>
    internal float TargetPathDistance()
    {
        if (enemyNavMesh)
        {
            _lastDistance = enemyNavMesh.remainingDistance;
            return enemyNavMesh.remainingDistance;
        }
        return _lastDistance;
    }
    IEnumerator Init_Enter()
    {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }
    void SearchTarget_Update()
    {
        if (setTarget == null || targetHeroComponent.IsDead())
        {
            if (searchByDistance)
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
    /// Decision point: search again when the target is missing or dead, attack when in range with
    /// the timer run out, otherwise move. Exactly at attakRange with the timer still running, the
    /// Move branch is taken.
    /// </summary>
    void ChooseAction_Enter()
    {
        if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange)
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
   
    void Move_Enter()
    {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }

    /// <summary>
    /// Keeps the agent's destination on the target until it is in range and the attack timer allows
    /// an attack.
    /// </summary>
    void Move_FixedUpdate()
    {
        if (Hero().IsDead())
        {
            fsm.ChangeState(States.Dead);
        }
        if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange)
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

    void Stuned_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    void Stuned_Update()
    {
        if (hero.IsStuned() == false)
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    /// <summary>
    /// Releases the agent that Stuned_Enter stopped.
    /// </summary>
    void Stuned_Exit()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
    }

    void Dead_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    /// <summary>
    /// Attacks once, then waits attackSpeed seconds before deciding again, so attacks come at most
    /// once per attackSpeed seconds.
    /// </summary>
    IEnumerator Attack_Enter()
    {
        _attackSpeed = attackSpeed;
        ApplyAttack();
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }

    internal void MoveToPosition(Vector3 position)
    {
        enemyNavMesh.destination = position;
    }

    /// <summary>
    /// Collects live enemies from other teams, not this object, and picks one at random.
    /// </summary>
    public void SetRandomEnemyTarget()
    {
        enemys.Clear();
        heroesInScene = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < heroesInScene.Length; i++)
        {
            if (heroesInScene[i] != gameObject && characterTeam != heroesInScene[i].GetComponent<Hero>().Observer().characterTeam && !heroesInScene[i].GetComponent<Hero>().IsDead())
            {
                enemys.Add(heroesInScene[i]);
            }
        }
        // With no enemies the previous target is kept, and SearchTarget_Update tries again next
        // frame.
        if(enemys.Count == 0)
        {
            return;
        }
        // The integer Random.Range excludes its upper bound, so every index from 0 to Count - 1
        // can be chosen.
        setTarget = enemys[UnityEngine.Random.Range(0, enemys.Count)];
        if (setTarget)
        {
            hero.Controller().target = setTarget;
            targetHeroComponent = setTarget.GetComponent<Hero>();
        }
    }

    /// <summary>
    /// Picks the nearest live enemy within shearchRadius, comparing squared distances.
    /// </summary>
    public void FindTargetByDistance(float shearchRadius)
    {
        enemys.Clear();
        heroesInScene = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < heroesInScene.Length; i++)
        {
            if (heroesInScene[i] != gameObject && characterTeam != heroesInScene[i].GetComponent<Hero>().Observer().characterTeam && !heroesInScene[i].GetComponent<Hero>().IsDead())
            {
                enemys.Add(heroesInScene[i]);
            }
        }

        float minDist = Mathf.Infinity;
        // A radius of 15 becomes 225, so an enemy 14 units away (196) qualifies and one 16 units
        // away (256) does not.
        _distanceToGoForTarget = shearchRadius * shearchRadius;
        if (enemys != null)
        {
            for (int i = 0; i < enemys.Count; i++)
            {
                if (enemys[i])
                {
                    diference2 = enemys[i].transform.position - transform.position;
                    float sqrdist = diference2.sqrMagnitude;
                    if (sqrdist < minDist && sqrdist >= 0 && sqrdist <= _distanceToGoForTarget)
                    {
                        setTarget = enemys[i];
                        minDist = sqrdist;
                    }
                }
            }
            // setTarget is not cleared first, so with nobody in range the previous target stays.
            if (setTarget)
            {
                hero.Controller().target = setTarget;
                targetHeroComponent = setTarget.GetComponent<Hero>();
            }
        }
    }

    /// <summary>
    /// Sends a combo-numbered attack when the hero can act and has the energy. The counter runs 1,
    /// 2, 3 and then restarts at 1. It also restarts at 1 when c.timeToreset has reached zero. Each
    /// attack sets that timer back to 2 seconds.
    /// </summary>
    public override void ApplyAttack()
    {
        if (CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
        {
            if (c.attackNumber > 3)
            {
                c.attackNumber = 1;
                c.timeToreset = 2f;
            }
            if (c.timeToreset <= 0)
            {
                c.attackNumber = 1;
                c.timeToreset = 2f;
            }
            hero.Observer().CallCmd_HeroAttack(c.attackNumber);
            c.timeToreset = 2f;
            c.attackNumber++;
        }
    }

    /// <summary>
    /// id_skill_button is the slot index into both the cooldown slots and the observer's skill
    /// buttons. Returns true only when the skill command was sent.
    /// </summary>
    public override bool ApplySkill(int id_skill_button)
    {
        if (CanMakeSomething() && c.skillManager.coldownSlots[id_skill_button] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[id_skill_button]).energyCost)
        {
            hero.Observer().CallCmd_HeroSkill((short)c.Hero().Observer().idSkillButton[id_skill_button], (short)id_skill_button);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same action test as Cam_SkillAndAttack, without the active and local-player checks, which do
    /// not hold for server-run AI.
    /// </summary>
    public bool CanMakeSomething()
    {
        if (c.CanMakeAction() && c.displace == false)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Negative speeds are clamped to 0 after assignment.
    /// </summary>
    public void SetSpeed(float Speed)
    {
        enemyNavMesh.speed = Speed;
        if (enemyNavMesh.speed < 0)
        {
            enemyNavMesh.speed = 0;
        }
    }

    /// <summary>
    /// Called by Update every frame while activated; empty here.
    /// </summary>
    public override void UpdateActions()
    {
    }
}
