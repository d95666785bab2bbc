/*
 * Drives a server-side boss AI as a state machine built on SimpleIA, whose state methods are found
 * by naming convention (State_Enter, State_Update, State_FixedUpdate, State_Exit). Start schedules
 * a rune scan every three seconds and enters Init, which hands off to SearchTarget and then
 * ChooseAction. ChooseAction and Move test conditions in priority order: retarget, runes, the
 * enrage-only skills 4 and 5, the regular skills 1 to 3, cover, melee attack and chasing. Timed
 * states (attack, skills) wait and return to ChooseAction, while movement states leave when the
 * NavMesh agent arrives or their rune disappears. Both rune states read rune references kept up to
 * date by FindRune and CatchRuneInRange.
 */
using System.Collections;
using System.Collections.Generic;
using StateMachine;
using UnityEngine;

public class IAAmothekBoss : SimpleIA
{
    /// <summary>
    /// When true, each attack uses up one of attackInSamePosition, so the boss moves to cover after
    /// a few shots.
    /// </summary>
    public bool isRangeHero;

    /// <summary>
    /// A negative skill id turns its slot off, because every launch condition requires skill_N
    /// &gt;= 0. Distance windows are exclusive: the target must be strictly between the min and max
    /// distance.
    /// </summary>
    [Header("SKill slot 0"), Header("SKills Settings.")]
    public short skill_1;
    public float skill1RecuperationTime = 2.0f;
    public float minDistanceToLaunchSkill1;
    public float maxDistanceToLaunchSkill1;

    [Header("SKill slot 1")]
    public short skill_2;
    public float skill2RecuperationTime = 2.0f;
    public float minDistanceToLaunchSkill2;
    public float maxDistanceToLaunchSkill2;

    [Header("SKill slot 2")]
    public short skill_3;
    public float skill3RecuperationTime = 2.0f;
    public float minDistanceToLaunchSkill3;
    public float maxDistanceToLaunchSkill3;

    [Header("SKill slot 3")]
    public short skill_4;
    /// <summary>
    /// Sets how many more times skill 5 may be cast; Skill5_Enter lowers it, and ChooseAction and
    /// Move stop choosing skill 5 once it reaches 0.
    /// </summary>
    public int numberOfTime = 3;
    public float skill4RecuperationTime = 2.0f;
    /// <summary>
    /// Skills 4 and 5 use these local cooldowns, counted down in UpdateActions, in place of the
    /// skill manager's slot cooldowns.
    /// </summary>
    public float skill4Coldown = 15.0f;
    public float minDistanceToLaunchSkill4;
    public float maxDistanceToLaunchSkill4;

    [Header("SKill slot 4")]
    public short skill_5;
    public float skill5RecuperationTime = 2.0f;
    public float skill5Coldown = 15.0f;
    public float minDistanceToLaunchSkill5;
    public float maxDistanceToLaunchSkill5;

    [Header("Cover")]
    public float startCoverAt;
    public float coverDistance;

    [Header("Rune search")]
    public float maxDistanceForSearch = 10;
    /// <summary>
    /// Divides max health to give the life threshold, e.g. 1000 max health / 2 = 500.
    /// </summary>
    public float livePartToSearchLifeRune = 2;

    /// <summary>
    /// otherRune points to the same array as rune; FindRune compacts it in place.
    /// </summary>
    GameObject[] rune;
    GameObject[] otherRune;

    GameObject lifeRune;
    GameObject selectedNearestRune;
    GameObject nearestRune;

    /// <summary>
    /// Health at or below this value turns on enrage and makes the life rune worth chasing.
    /// </summary>
    float lifePartValueTrigger;

    /// <summary>
    /// Once set, enrage stays on: it turns off skill 1 and turns on skills 4 and 5.
    /// </summary>
    bool _enrage;
    float _skill4Coldown;
    float _skill5Coldown;


    /// <summary>
    /// On clients the HeroActions component is removed and nothing more is set up, so fsm stays
    /// null and no rune scan is scheduled.
    /// </summary>
    private void Start()
    {
        if (!hero.Observer().isServer)
        {
            Destroy(gameObject.GetComponent<HeroActions>());
            return;
        }

        lifePartValueTrigger = this.Hero().GetMaxPoint() / livePartToSearchLifeRune;

        enemyNavMesh = hero.Observer().GetComponent<UnityEngine.AI.NavMeshAgent>();

        // The NavMesh agent moves at half the hero's run speed.
        enemyNavMesh.speed = this.Hero().GetRunSpeed() / 2;

        characterTeam = hero.Observer().characterTeam;

        InvokeRepeating("FindRune", 3f, 3f);

        fsm = StateMachine<States>.Initialize(this, States.Init);
    }

    /// <summary>
    /// Each cooldown is reduced only while it is non-negative, so it ends a little below zero and
    /// then stays there until the skill sets it again.
    /// </summary>
    public override void UpdateActions()
    {
        if (_skill4Coldown >= 0)
        {
            _skill4Coldown -= Time.deltaTime;
        }

        if (_skill5Coldown >= 0)
        {
            _skill5Coldown -= Time.deltaTime;
        }
    }

    #region Actions
    #region Init
    /// <summary>
    /// The short delay lets the rest of Start finish before the first target search.
    /// </summary>
    IEnumerator Init_Enter()
    {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }
    #endregion

    #region SearchTarget

    /// <summary>
    /// Keeps searching each frame until a living target is set, either by nearest distance within
    /// searchEnemyRadius or at random.
    /// </summary>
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
    #endregion

    #region Choose Action

    /// <summary>
    /// The enrage check comes first, so the skill tests below already see enrage on the frame
    /// health drops to the threshold.
    /// </summary>
    void ChooseAction_Enter()
    {
        if(!_enrage && Hero().GetPoint() <= lifePartValueTrigger)
        {
            _enrage = true;
        }

        if (Hero().Controller().CanMakeAction() && setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (Hero().Controller().CanMakeAction() && hero.GetRunSpeed() == 0 && attakRange > 3)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (Hero().Controller().CanMakeAction() && CatchRuneInRange(1f, maxDistanceForSearch) != null)
        {
            fsm.ChangeState(States.GoForRune);
        }
        else if (Hero().Controller().CanMakeAction() && Hero().GetPoint() <= lifePartValueTrigger && lifeRune)
        {
            fsm.ChangeState(States.GoForLifeRune);
        }
        else if(_enrage && Hero().Controller().CanMakeAction() && skill_4 >= 0 && minDistanceToLaunchSkill4 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill4 && _skill4Coldown <= 0)
        {
            fsm.ChangeState(States.Skill4);
        }

        else if (numberOfTime > 0 && _enrage && Hero().Controller().CanMakeAction() && skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0)
        {
            fsm.ChangeState(States.Skill5);
        }
        else if (!_enrage && Hero().Controller().CanMakeAction() && skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (Hero().Controller().CanMakeAction() && skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[1]).energyCost)
        {
			fsm.ChangeState(States.Skill2);
        }
        else if (Hero().Controller().CanMakeAction() && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[2]).energyCost)
        {
			fsm.ChangeState(States.Skill3);
        }
        else if (!Hero()._status.inmunePhysic && Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0)
        {
            fsm.ChangeState(States.Cover);
        }
        else if (Hero().Controller().CanMakeAction() && _attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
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
    /// Never picks skills or runes: it only chooses cover, attack or move, and falls back to Cover.
    /// </summary>
    void ChooseAction_Update()
    {
		if (!Hero()._status.inmunePhysic && Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0)
		{
			fsm.ChangeState (States.Cover);
		}
        else if (Hero().Controller().CanMakeAction() && hero.GetRunSpeed() == 0 && attakRange > 3)
        {
            fsm.ChangeState(States.Attack);
        }
		else if (Hero().Controller().CanMakeAction() && _attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
		else if (Hero().Controller().CanMakeAction() && TargetDistance() >= attakRange)
        {
            fsm.ChangeState(States.Move);
        }
        else
        {
            fsm.ChangeState(States.Cover);
        }
    }
    #endregion

    #region Move

    void Move_Enter()
    {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }

    /// <summary>
    /// Runs in FixedUpdate and checks death first. Life runes come before other runes here, the
    /// reverse of ChooseAction_Enter.
    /// </summary>
    void Move_FixedUpdate()
    {
        if (Hero().IsDead())
        {
            fsm.ChangeState(States.Dead);
        }
        else if (Hero().Controller().CanMakeAction() && setTarget == null || targetHeroComponent.IsDead())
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
        else if (Hero().Controller().CanMakeAction() && CatchRuneInRange(1f, maxDistanceForSearch) != null)
        {
            fsm.ChangeState(States.GoForRune);
        }
        else if(_enrage && Hero().Controller().CanMakeAction() && skill_4 >= 0 && minDistanceToLaunchSkill4 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill4 && _skill4Coldown <= 0)
        {
            fsm.ChangeState(States.Skill4);
        }

        else if (numberOfTime > 0 && _enrage && Hero().Controller().CanMakeAction() && skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0)
        {
            fsm.ChangeState(States.Skill5);
        }
        else if (!_enrage && Hero().Controller().CanMakeAction()  && !targetHeroComponent.IsStuned() && skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (Hero().Controller().CanMakeAction() && skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[1]).energyCost)
        {
			fsm.ChangeState(States.Skill2);
        }
        else if (Hero().Controller().CanMakeAction() && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[2]).energyCost)
        {
			fsm.ChangeState(States.Skill3);
        }
        else if (Hero().Controller().CanMakeAction() && _attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else
        {
            // If no transition fires, the boss keeps chasing the target's current position.
            MoveToPosition(setTarget.transform.position);
        }
    }

    /// <summary>
    /// The agent stops and the run animation ends whenever Move is left, whatever the next state.
    /// </summary>
    void Move_Exit()
    {
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.isStopped(enemyNavMesh, true);
    }
    #endregion

    #region Attack

    /// <summary>
    /// Looks for the nearest target again before turning to face it, so the attack goes to whoever
    /// is closest now.
    /// </summary>
    IEnumerator Attack_Enter()
    {
        if (isRangeHero)
        {
            attackInSamePosition -= 1;
        }

        FindTargetByDistance(searchEnemyRadius);

        transform.LookAt(setTarget.transform);

        // Arms the attack timer that ChooseAction and Move check (_attackSpeed <= 0) before
        // picking Attack again.
        _attackSpeed = attackSpeed;

		ApplyAttack ();

        yield return new WaitForSeconds(attackSpeed);

        fsm.ChangeState(States.ChooseAction);
    }
    #endregion

    #region Stuned

    /// <summary>
    /// Setting the destination to the current position drops any path still held by the agent.
    /// </summary>
    void Stuned_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        NavigationExtension.setDestination(enemyNavMesh, transform.position);
    }

    /// <summary>
    /// On recovery, bosses that target by distance pick a target again, since the old one may have
    /// moved away.
    /// </summary>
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
    #endregion

    #region Dead
    void Dead_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    /// <summary>
    /// Leaves Dead only if the hero is alive again, and keeps the agent stopped until the next
    /// state starts it.
    /// </summary>
    void Dead_Update()
    {
        if (!hero.IsDead())
        {
            fsm.ChangeState(States.ChooseAction);
            NavigationExtension.isStopped(enemyNavMesh, true);
        }
    }

    #endregion

    #region Cover
    /// <summary>
    /// Stopping distance 0 makes the agent go all the way to the point. The point is coverDistance
    /// back in local space with a random sideways part, e.g. coverDistance 4 gives up to 2 units to
    /// the side and 4 units behind.
    /// </summary>
    void Cover_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(Random.Range(0.5f, -0.5f), 0, -1) * coverDistance));
    }

    void Cover_Update()
    {
        // Arriving within 0.5 units counts as reaching cover, and the boss goes back to chasing.
        if (enemyNavMesh.remainingDistance <= 0.5f)
        {
            fsm.ChangeState(States.Move);
        }
    }

    /// <summary>
    /// Refills attackInSamePosition with 4 or 5 (integer Random.Range leaves out the max) and sets
    /// coverTime to 3. It also restores the normal stopping distance that the movement states set
    /// to 0.
    /// </summary>
    void Cover_Exit()
    {
        attackInSamePosition = Random.Range(4, 6);
        coverTime = 3;
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }

    #endregion

    #region Move Aviod DMG ;)
    /// <summary>
    /// Entered from OnTriggerStay inside a damage zone: the boss walks about 3 units forward in
    /// local space with a small sideways offset.
    /// </summary>
    void AvoidDamage_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(Random.Range(0.5f, -0.5f), 0, 1) * 3f));
    }

    void AvoidDamage_Update()
    {
        if (enemyNavMesh.remainingDistance <= 0.5f)
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void AvoidDamage_Exit()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }
    #endregion

    #region Move to Rune
    /// <summary>
    /// nearestRune was set by the CatchRuneInRange call in the condition that led here, so it is
    /// not null on entry.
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
        // A picked-up rune is destroyed, and Unity's null check then treats the reference as
        // missing, which ends the state.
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
    #endregion

    #region Move to ilfe Rune
    void GoForLifeRune_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);

        // lifeRune may be destroyed between the scan and this call, so the destination is set only
        // if it still exists.
        if (lifeRune)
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
        // Points the agent back at the target so the next movement state does not steer toward the
        // spot where the rune was.
        NavigationExtension.setDestination(enemyNavMesh, setTarget.transform.position);
    }

    #endregion
    #region Action Skill
	
	/// <summary>
	/// Sends the skill command for button slot 0, then waits out the recovery time before choosing
	/// again.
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
    /// Skill 4 and skill 5 are both sent with slot index 1; their cooldown is tracked locally, not
    /// by the slot.
    /// </summary>
    IEnumerator Skill4_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_4, 1);
        _skill4Coldown = skill4Coldown;
        yield return new WaitForSeconds(skill4RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill5_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_5, 1);
        _skill5Coldown = skill5Coldown;
        numberOfTime--;
        Debug.Log(numberOfTime);
        yield return new WaitForSeconds(skill5RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    #endregion
    #endregion

    #region Rune

    /// <summary>
    /// Sorts tagged items into one life rune and the other runes. Non-life runes are moved to the
    /// front of the same array and the tail is cleared, e.g. [A, HP, B] becomes [A, B, null] with
    /// lifeRune = HP. Because index never passes i, no unread entry is overwritten. If the scan
    /// finds no life rune, lifeRune keeps its previous reference.
    /// </summary>
    public void FindRune()
    {
        int index = 0;

        rune = GameObject.FindGameObjectsWithTag("Item");
        otherRune = rune;

        for (int i = 0; i < rune.Length; i++)
        {
            if (rune[i].name == "Runa_HP(Clone)")
            {
                lifeRune = rune[i];
            }
            else
            {
                otherRune.SetValue(rune[i], index);
                index++;
            }
        }

        System.Array.Clear(otherRune, index, otherRune.Length - index);
    }

    /// <summary>
    /// Returns the closest non-life rune whose distance is between minDistance and maxDistance,
    /// inclusive. The limits are squared to compare with sqrMagnitude, e.g. limits 1 and 10 become
    /// 1 and 100, so a rune 6 units away (36) is accepted.
    /// </summary>
    public GameObject CatchRuneInRange(float minDistance, float maxDistance)
    {
        float minDist = Mathf.Infinity;
        nearestRune = null;

        minDistance *= minDistance;

        maxDistance *= maxDistance;

        if (otherRune != null)
        {
            for (int i = 0; i < otherRune.Length; i++)
            {

                // Skips the null entries left by the clear at the end of FindRune.
                if (otherRune[i])
                {
                    diference = otherRune[i].transform.position - transform.position;
                    float dist = diference.sqrMagnitude;

                    if (dist < minDist && dist >= minDistance && dist <= maxDistance)
                    {
                        nearestRune = otherRune[i];
                        minDist = dist;
                    }
                }
            }
        }

        // nearestRune is cleared first, so null is returned when nothing falls in range.
        selectedNearestRune = nearestRune;

        return selectedNearestRune;
    }
    #endregion

    /// <summary>
    /// The fsm null check covers clients, where Start never creates the state machine. The state
    /// checks stop repeated re-entry while the boss is already avoiding damage and block it while
    /// stunned.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (fsm != null && Hero().Controller().CanMakeAction() && other.CompareTag("DamageZone") && fsm.State != States.AvoidDamage && fsm.State != States.Stuned)
        {
            fsm.ChangeState(States.AvoidDamage);
        }
    }
}
