/*
 * Drives a computer-controlled hero on the server through a state machine, extending SimpleIA with
 * skill casting, retreating to cover, dodging damage zones and collecting pickups. Start does the
 * setup only where the observer is the server; elsewhere it removes the HeroActions component. The
 * ChooseAction states pick the next state from a fixed priority list. Attack and Skill states act
 * once, wait a set time, then return to ChooseAction. A repeating FindRune call refreshes the
 * pickup arrays that CatchRuneInRange and the GoForRune states read, and CatchRuneInRange also
 * stores the pickup that GoForRune_Enter heads to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using StateMachine;
using UnityEngine.AI;

public class IAHero : SimpleIA
{
    /// <summary>
    /// When true, each attack counts down attackInSamePosition, and ChooseAction_Update falls back
    /// to Cover instead of re-entering ChooseAction.
    /// </summary>
    public bool isRangeHero;

    [Header("SKills Settings.")]
    [Header("SKill slot 0")]
    public short skill_1;
    /// <summary>
    /// A slot fires only when the target distance lies strictly between its min and max; min 2 and
    /// max 8 allow 5 but not 2 or 8. A negative skill value disables the slot.
    /// </summary>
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

    [Header("Cover")]
    public float startCoverAt;
    /// <summary>
    /// startCoverAt is the target distance below which the hero retreats once coverTime has run
    /// out; coverDistance scales how far back Cover_Enter sends it.
    /// </summary>
    public float coverDistance;
    //Search Items
    internal GameObject[] rune;
    /// <summary>
    /// Filled by FindRune: otherRune holds the non-life pickups packed from index 0 with null slots
    /// after them, and lifeRune the last object found with the life pickup name.
    /// </summary>
    internal GameObject[] otherRune;
    internal GameObject lifeRune;
    internal GameObject selectedNearestRune;
    internal GameObject nearestRune;
    /// <summary>
    /// Seconds each Skill state waits after casting before it returns to ChooseAction.
    /// </summary>
    public float skill1RecuperationTime = 2.0f;
    public float skill2RecuperationTime = 2.0f;
    public float skill3RecuperationTime = 2.0f;

    [Header("Rune search")]
    public float maxDistanceForSearch = 10.0f;
    internal float lifePartValueTrigger;
    /// <summary>
    /// Start sets lifePartValueTrigger to max points divided by this value; with 200 max points and
    /// the default 2, the hero goes for the life pickup at 100 points or fewer.
    /// </summary>
    public float livePartToSearchLifeRune = 2;
	// Use this for initialization
	void Start ()
    {
        // Only the server runs the AI; fsm stays null on other peers, which OnTriggerStay relies
        // on.
        if (hero.Observer().isServer == true)
        {
            lifePartValueTrigger = Hero().GetMaxPoint() / livePartToSearchLifeRune;
            enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
            // The navigation agent moves at half the hero's run speed.
            enemyNavMesh.speed = Hero().GetRunSpeed() / 2;
            characterTeam = hero.Observer().characterTeam;
            // FindRune first runs after 3 seconds and then every 3 seconds, so the pickup arrays
            // are null before the first run and can be up to 3 seconds old.
            InvokeRepeating("FindRune", 3, 3);
            fsm = StateMachine<SimpleIA.States>.Initialize(this, States.Init);
        }
        else
        {
            // Non-server peers remove the HeroActions component from this object and do not start
            // the state machine.
            Destroy(gameObject.GetComponent<HeroActions>());
        }
    }

    IEnumerator Init_Enter()
    {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }
    /// <summary>
    /// Retries every frame until a living target exists. searchByDistance picks the nearest enemy
    /// within searchEnemyRadius; otherwise a random living enemy is chosen.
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
    /// Decision point with fixed priority: target check, stationary attack, pickup in range, life
    /// pickup when low, skill slots 0 to 2, cover, attack, move. The first condition that holds
    /// picks the state; if none holds, ChooseAction is entered again.
    /// </summary>
    void ChooseAction_Enter()
    {
        if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (Hero().Controller().CanMakeAction() && hero.GetRunSpeed() == 0 && attakRange > 3)
        {
            // A hero whose run speed is zero and whose attack range exceeds 3 attacks in place
            // instead of moving.
            fsm.ChangeState(States.Attack);
        }
        else if (Hero().Controller().CanMakeAction() && CatchRuneInRange(1, maxDistanceForSearch) != null)
        {
            // The CatchRuneInRange call here also sets nearestRune, which GoForRune_Enter uses as
            // its destination, so this check must come before that state is entered.
            fsm.ChangeState(States.GoForRune);
        }
        else if (Hero().Controller().CanMakeAction() && Hero().GetPoint() <= lifePartValueTrigger && lifeRune)
        {
            fsm.ChangeState(States.GoForLifeRune);
        }
        else if (Hero().Controller().CanMakeAction() && skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost)
        {
            // Slots are tried in order 0, 1, 2. Each needs its cooldown slot at or below zero and
            // energy at least the cost of the skill mapped to that button.
            fsm.ChangeState(States.Skill1);
        }
        else if (Hero().Controller().CanMakeAction() && skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && c.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost)
        {
            fsm.ChangeState(States.Skill2);
        }
        else if (Hero().Controller().CanMakeAction() && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && c.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost)
        {
            fsm.ChangeState(States.Skill3);
        }
        else if ((Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0) || attackInSamePosition <= 0)
        {
            // attackInSamePosition at or below zero forces Cover even when the controller cannot
            // act.
            fsm.ChangeState(States.Cover);
        }
        else if (Hero().Controller().CanMakeAction() && _attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            // Attack needs the attack timer run out and both the straight-line distance and the
            // navigation path distance within attakRange.
            fsm.ChangeState(States.Attack);
        }
        else if (Hero().Controller().CanMakeAction() && TargetDistance() >= attakRange)
        {
            fsm.ChangeState(States.Move);
        }
        else
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    /// <summary>
    /// Runs while ChooseAction is current. It checks cover first, then attack and move, and offers
    /// no pickup or skill options.
    /// </summary>
    void ChooseAction_Update()
    {
        if((Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0) || attackInSamePosition <= 0)
        {
            Debug.Log(Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <=0);
            Debug.Log(attackInSamePosition <= 0);
            fsm.ChangeState(States.Cover);
        }
        else if (Hero().Controller().CanMakeAction() && hero.GetRunSpeed() == 0 && attakRange > 3)
        {
            fsm.ChangeState(States.Attack);
        }
        else if ( Hero().Controller().CanMakeAction() && _attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (Hero().Controller().CanMakeAction() && TargetDistance() >= attakRange)
        {
            fsm.ChangeState(States.Move);
        }
        else if(isRangeHero == true)
        {   
                // A ranged hero with nothing else to do backs off instead of waiting.
                fsm.ChangeState(States.Cover);
        }
        else
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }
    /// <summary>
    /// Starts the run animation and releases the agent; Move_FixedUpdate then keeps setting the
    /// destination.
    /// </summary>
    void Move_Enter()
    {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }

    /// <summary>
    /// Re-checked every physics step. Unlike ChooseAction_Enter it tests the life pickup before
    /// other pickups and uses &gt;= 3 for the stationary attack test. When nothing applies, it
    /// points the agent at the target's current position.
    /// </summary>
    void Move_FixedUpdate()
    {
        if (Hero().IsDead())
        {
            fsm.ChangeState(States.Dead);
        }
        else if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (Hero().Controller().CanMakeAction() && hero.GetRunSpeed() == 0 && attakRange >= 3)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (Hero().Controller().CanMakeAction() && Hero().GetPoint() <= lifePartValueTrigger && lifeRune)
        {
            fsm.ChangeState(States.GoForLifeRune);
        }
        else if (Hero().Controller().CanMakeAction() && CatchRuneInRange(1, maxDistanceForSearch) != null)
        {
            fsm.ChangeState(States.GoForRune);
        }
        else if (Hero().Controller().CanMakeAction() && skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (Hero().Controller().CanMakeAction() && skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && c.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost)
        {
            fsm.ChangeState(States.Skill2);
        }
        else if (Hero().Controller().CanMakeAction() && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && c.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost)
        {
            fsm.ChangeState(States.Skill3);
        }
        else if (Hero().Controller().CanMakeAction() && _attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else
        {
            MoveToPosition(setTarget.transform.position);
        }
    }

    /// <summary>
    /// Stops the agent and the run animation, so the next state starts from rest.
    /// </summary>
    void Move_Exit()
    {
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.isStopped(enemyNavMesh, true);
    }


    /// <summary>
    /// Acts once per visit. With attackSpeed 1, the hero faces the target, attacks, waits one
    /// second, then decides again.
    /// </summary>
    IEnumerator Attack_Enter()
    {
        if (isRangeHero == true)
        {
            // A ranged hero loses one count per attack. Cover_Exit refills it to 4 or 5, so it
            // retreats after that many attacks.
            attackInSamePosition += -1;
        }
        transform.LookAt(setTarget.transform);
        // Restarts the cooldown that SimpleIA.Update counts down; the Attack branches require it
        // at or below zero.
        _attackSpeed = attackSpeed;
        ApplyAttack();
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }

    /// <summary>
    /// Setting the destination to the current position drops the old path as well as stopping the
    /// agent.
    /// </summary>
    void Stuned_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        NavigationExtension.setDestination(enemyNavMesh, transform.position);
    }

    void Stuned_Update()
    {
        // With searchByDistance on, the target is searched again after the stun; otherwise the
        // hero goes straight back to deciding.
        if (hero.IsStuned() == false)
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

    void Dead_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    void Dead_Update()
    {
        // When the hero is alive again, control returns to ChooseAction with the agent still
        // stopped; Move_Enter releases it later.
        if (hero.IsDead() == false)
        {
            fsm.ChangeState(States.ChooseAction);
            NavigationExtension.isStopped(enemyNavMesh, true);
        }
    }

    /// <summary>
    /// Retreats behind the hero: the local point (x, 0, -1) with x random in -0.5 to 0.5 is scaled
    /// by coverDistance. With coverDistance 4 that is 4 units back and up to 2 units to the side.
    /// </summary>
    void Cover_Enter()
    {
        Debug.Log("CoverEnter");
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        // Stopping distance 0 makes the agent go to the exact point; Cover_Exit restores
        // stopingDistance.
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(Random.Range(0.5f, -0.5f), 0 , -1) * coverDistance));
    }

    void Cover_Update()
    {
        // Within 0.5 units of the cover point the hero moves back toward the target.
        if (enemyNavMesh.remainingDistance <= 0.5f)
        {
            fsm.ChangeState(States.Move);
        }
    }

    void Cover_Exit()
    {
        // Integer Random.Range excludes the upper bound, giving 4 or 5 attacks before the next
        // forced retreat. coverTime 3 blocks distance-based cover for three seconds while
        // SimpleIA.Update counts it down.
        attackInSamePosition = Random.Range(4, 6);
        coverTime = 3;
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }
    /// <summary>
    /// Dodges forward: 3 units ahead with a random sideways offset of up to 1.5 units, then
    /// ChooseAction once within 0.5 units of that point.
    /// </summary>
    void AvoidDamage_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(Random.Range(0.5f, -0.5f), 0, 1) * 3));
    }

    void AvoidDamage_Update()
    {
        if (enemyNavMesh.remainingDistance <= 0.5f)
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    /// <summary>
    /// Restores the state the other states expect: agent stopped, run animation off, default
    /// stopping distance.
    /// </summary>
    void AvoidDamage_Exit()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }


    /// <summary>
    /// Relies on nearestRune having been set by the CatchRuneInRange check that chose this state.
    /// </summary>
    void GoForRune_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        NavigationExtension.setDestination(enemyNavMesh, nearestRune.transform.position);
    }

    void GoForRune_Update()
    {
        // nearestRune tests false once its object is destroyed, which ends this state; reaching
        // the spot alone does not end it.
        if (!nearestRune)
        {
            fsm.ChangeState(States.ChooseAction);

        }
    }

    void GoForRune_Exit()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);

    }
    void GoForLifeRune_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        // lifeRune may already be gone; the agent is then released without a new destination, and
        // GoForLifeRune_Update leaves the state.
        if(lifeRune)
        {
            NavigationExtension.setDestination(enemyNavMesh, lifeRune.transform.position);
        }
    }

    void GoForLifeRune_Update()
    {
        if (!lifeRune)
        {
            fsm.ChangeState(States.ChooseAction);

        }
    }

    void GoForLifeRune_Exit()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
        // Points the agent back at the target after the detour to the pickup.
        NavigationExtension.setDestination(enemyNavMesh, setTarget.transform.position);

    }
    /// <summary>
    /// Sends skill_1 as the skill id with slot index 0, then waits skill1RecuperationTime before
    /// deciding again; Skill2 and Skill3 do the same with slots 1 and 2.
    /// </summary>
    IEnumerator Skill1_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_1, 0);
        yield return new WaitForSeconds(skill1RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }
    IEnumerator Skill2_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_2, 1);
        yield return new WaitForSeconds(skill2RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }
    IEnumerator Skill3_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_3, 2);
        yield return new WaitForSeconds(skill3RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    /// <summary>
    /// Sorts Item-tagged objects into the life pickup and the others. otherRune is sized to all
    /// items, so each life match leaves one null slot at the end.
    /// </summary>
    public void FindRune()
    {
        int a = 0;
        rune = GameObject.FindGameObjectsWithTag("Item");
        otherRune = new GameObject[rune.Length];
        for (int i = 0; i < rune.Length; i++)
        {
            // Only an exact name match counts as the life pickup. If several match, the last one
            // wins; if none match, lifeRune keeps its previous value.
            if (rune[i].name == "Runa_HP(Clone)")
            {
                lifeRune = rune[i];
            }
            else
            {
                // a counts the non-life pickups so that they sit one after another from index 0.
                otherRune.SetValue(rune[i], a);
                a++;
            }
        }
    }
    /// <summary>
    /// Returns the nearest pickup whose distance is at least minDistance and at most maxDistance,
    /// comparing squared lengths to avoid square roots. Null slots in otherRune are skipped.
    /// </summary>
    public GameObject CatchRuneInRange(float minDistance, float maxDistance)
    {
        float minDist = Mathf.Infinity;
        nearestRune = null;
        // Bounds are squared to match sqrMagnitude: min 1 and max 10 become 1 and 100, so a pickup
        // 5 units away (25) qualifies and one 0.5 units away (0.25) does not.
        minDistance *= minDistance;
        maxDistance *= maxDistance;

        if (otherRune != null)
        {
            for (int i = 0; i < otherRune.Length; i++)
            {
                if (otherRune[i])
                {
                    diference = otherRune[i].transform.position - transform.position;
                    float sqrdist = diference.sqrMagnitude;
                    if (sqrdist < minDist && sqrdist >= minDistance && sqrdist <= maxDistance)
                    {
                        nearestRune = otherRune[i];
                        minDist = sqrdist;
                    }
                }

            }
        }
        // nearestRune is cleared first, so null is returned when no pickup is in range.
        selectedNearestRune = nearestRune;
        return selectedNearestRune;
    }

    /// <summary>
    /// Switches to AvoidDamage while inside a DamageZone trigger. The fsm null check leaves out
    /// peers without a state machine, and the state checks stop a restart while dodging or stunned.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (fsm != null && Hero().Controller().CanMakeAction() && other.CompareTag("DamageZone") && fsm.State != States.AvoidDamage && fsm.State != States.Stuned)
        {
            fsm.ChangeState(States.AvoidDamage);
        }
    }
}
