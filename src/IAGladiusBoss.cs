/*
 * Runs a server-only state-machine AI for a boss that also collects runes, backs away into cover
 * and dodges damage zones. Start builds the machine, arms the cooldowns of skills 4 and 5, and
 * schedules FindRune every 3 s, which fills the rune arrays that CatchRuneInRange and the rune
 * states read. ChooseAction_Enter and Move_FixedUpdate pick the next state by priority; the skill,
 * attack, cover and rune states then move back to ChooseAction or Move when they finish. Fields
 * named _skill4Coldown, _skill5Coldown and _enrage carry timing and phase between these methods,
 * and UpdateActions counts the first two down. Entering AvoidDamage is triggered from physics
 * contact with damage zones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StateMachine;
using UnityEngine.AI;

public class IAGladiusBoss : SimpleIA
{
    [Header("SKill slot 0")]
    [Header("SKills Settings.")]
    public short skill_1;
    public float minDistanceToLaunchSkill1;
    public float maxDistanceToLaunchSkill1;

    [Header("SKill slot 1")]
    [Space]
    public short skill_2;
    public float minDistanceToLaunchSkill2;
    public float maxDistanceToLaunchSkill2;

    [Header("SKill slot 2")]
    [Space]
    public short skill_3;
    public float minDistanceToLaunchSkill3;
    public float maxDistanceToLaunchSkill3;

    [Space]
    [Header("SKill slot 3")]
    public short skill_4;
    /// <summary>
    /// Full cooldown in seconds; Start and Skill4_Enter copy it into _skill4Coldown, which
    /// UpdateActions then counts down.
    /// </summary>
    public float skill_4Coldown;
    public float minDistanceToLaunchSkill4;
    public float maxDistanceToLaunchSkill4;


    [Space]
    [Header("SKill slot 4")]
    public short skill_5;
    public float skill_5Coldown;
    public float minDistanceToLaunchSkill5;
    public float maxDistanceToLaunchSkill5;

    [Space]
    [Header("Cover")]
    public float startCoverAt;
    public float coverDistance;



    /// <summary>
    /// Filled by FindRune: every "Item"-tagged object, the non-life ones packed at the front of
    /// otherRune, and the last life rune found.
    /// </summary>
    internal GameObject[] rune;
    internal GameObject[] otherRune;
    internal GameObject lifeRune;
    internal GameObject selectedNearestRune;
    internal GameObject nearestRune;
    /// <summary>
    /// Health at or below this value enables skill 4 and the life-rune detour; see Start for how it
    /// is computed.
    /// </summary>
    internal float lifePartValueTrigger;


    /// <summary>
    /// First set by Skill4_Enter, so skill 5 becomes eligible only after skill 4 has been cast at
    /// least once.
    /// </summary>
    private bool _enrage;
    private bool _lifeRegen;
    //Enrage vars
    private float _skill4Coldown;

    private float _skill5Coldown;

    public float skill1RecuperationTime = 2;
    public float skill2RecuperationTime = 2;
    public float skill3RecuperationTime = 2;
    public float skill4RecuperationTime = 2;
    public float skill5RecuperationTime = 2;

    [Header("Rune search")]
    public float maxDistanceForSearch = 10;
    /// <summary>
    /// Divisor of max health, e.g. a max of 1000 with the default 2 gives a trigger at 500.
    /// </summary>
    public float livePartToSearchLifeRune = 2;




    void Start()
    {
        if (!hero.Observer().isServer)
        {
            // Non-server instances destroy a SimpleIA component and return before fsm or the rune
            // polling are set up.
            Destroy(this.gameObject.GetComponent<SimpleIA>());
            return;
        }

        lifePartValueTrigger = this.Hero().GetMaxPoint() / livePartToSearchLifeRune;
        enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
        enemyNavMesh.speed = this.Hero().GetRunSpeed() / 2; ;
        characterTeam = hero.Observer().characterTeam;

        // First scan after 3 s, then every 3 s; before it runs, otherRune is null, which
        // CatchRuneInRange tolerates.
        InvokeRepeating("FindRune", 3, 3);
        fsm = StateMachine<States>.Initialize(this, States.Init);

        // Starting the counters at full cooldown keeps skills 4 and 5 unavailable for their first
        // cooldown period.
        _skill4Coldown = skill_4Coldown;
        _skill5Coldown = skill_5Coldown;
    }


    public override void UpdateActions()
    {
        // Counters may end slightly below zero; every readiness check compares with <= 0, so that
        // does not matter.
        if (_skill4Coldown > 0)
        {
            _skill4Coldown -= Time.deltaTime;
        }

        if (_skill5Coldown > 0)
        {
            _skill5Coldown -= Time.deltaTime;
        }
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
    /// Priority order: retarget, skill 4 at low health, rooted attack, rune in range, life rune,
    /// skills 1-3, skill 5, cover, attack, move.
    /// </summary>
    void ChooseAction_Enter()
    {

        if (setTarget == null || targetHeroComponent.IsDead())
        {
            fsm.ChangeState(States.SearchTarget);
        }
        else if (this.Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && this.Hero().GetPoint() <= lifePartValueTrigger)
        {
            fsm.ChangeState(States.Skill4);
        }
        else if (hero.GetRunSpeed() == 0 && attakRange > 3)
        {
            fsm.ChangeState(States.Attack);
        }
        else if (CatchRuneInRange(1, maxDistanceForSearch) != null)
        {
            fsm.ChangeState(States.GoForRune);
        }
        else if (this.Hero().GetPoint() <= lifePartValueTrigger && lifeRune)
        {
            fsm.ChangeState(States.GoForLifeRune);
        }
        else if (this.Hero().Controller().CanMakeAction() && skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (this.Hero().Controller().CanMakeAction() && skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && this.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[1]).energyCost)
        {
            fsm.ChangeState(States.Skill2);
        }
        else if (this.Hero().Controller().CanMakeAction() && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && this.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[2]).energyCost)
        {
            fsm.ChangeState(States.Skill3);
        }
        else if (this.Hero().Controller().CanMakeAction() && _enrage && skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0)
        {
            fsm.ChangeState(States.Skill5);
        }
        else if (this.Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0)
        {
            fsm.ChangeState(States.Cover);
        }
        else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else if(this.Hero().Controller().CanMakeAction() && TargetDistance() >= attakRange)
        {
            fsm.ChangeState(States.Move);
        }
        else
        {
            fsm.ChangeState(States.ChooseAction);           
        }
    }
    /// <summary>
    /// Checks cover first and ends in Cover rather than staying put, so an in-range target with the
    /// attack still cooling sends the boss into cover.
    /// </summary>
    void ChooseAction_Update()
    {
        if (TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0)
        {
            fsm.ChangeState(States.Cover);
        }
        else if (hero.GetRunSpeed() == 0 && attakRange > 3)
        {
            fsm.ChangeState(States.Attack);
        }
        else if(this.Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && this.Hero().GetPoint() <= lifePartValueTrigger)
        {
            fsm.ChangeState(States.Skill4);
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
            fsm.ChangeState(States.Cover);
        }
    }




    void Move_Enter()
    {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }
    /// <summary>
    /// The life rune is checked before other runes here, the reverse of ChooseAction_Enter; the
    /// rooted-attack case uses &gt;= 3 here and &gt; 3 there.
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
        else if (this.Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && this.Hero().GetPoint() <= lifePartValueTrigger)
        {
            fsm.ChangeState(States.Skill4);
        }    
        else if(hero.GetRunSpeed() == 0 && attakRange >= 3)
        {
            fsm.ChangeState(States.Attack);
        }    
        else if (this.Hero().GetPoint() <= lifePartValueTrigger && lifeRune)
        {
            fsm.ChangeState(States.GoForLifeRune);
        }
        else if (CatchRuneInRange(1, maxDistanceForSearch) != null)
        {
            fsm.ChangeState(States.GoForRune);
        }
        else if (this.Hero().Controller().CanMakeAction() && skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[0]).energyCost)
        {
            fsm.ChangeState(States.Skill1);
        }
        else if (this.Hero().Controller().CanMakeAction() && skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && this.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[1]).energyCost)
        {
            fsm.ChangeState(States.Skill2);
        }
        else if (this.Hero().Controller().CanMakeAction() && skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && this.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(this.Hero().Observer().idSkillButton[2]).energyCost)
        {
            fsm.ChangeState(States.Skill3);
        }
        else if (this.Hero().Controller().CanMakeAction() && _enrage && skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0)
        {
            fsm.ChangeState(States.Skill5);
        } 
       else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange)
        {
            fsm.ChangeState(States.Attack);
        }
        else
        {
            // If nothing else applies, the boss re-paths toward the target on every physics step.
            MoveToPosition(setTarget.transform.position);
        }
    }
    void Move_Exit()
    {
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    IEnumerator Attack_Enter()
    {
        // Re-targets the nearest enemy and turns to face it before attacking; _attackSpeed blocks
        // further attack branches until it runs down.
        FindTargetByDistance(searchEnemyRadius);
        this.transform.LookAt(setTarget.transform);
        _attackSpeed = attackSpeed;
        ApplyAttack();
        yield return new WaitForSeconds(attackSpeed);
        fsm.ChangeState(States.ChooseAction);
    }




    void Stuned_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, true);
        // Setting the destination to the boss's own position stops it from resuming its previous
        // path.
        NavigationExtension.setDestination(enemyNavMesh, this.transform.position);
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
  
  
    /// <summary>
    /// Moves to a point behind the boss in local space: x is random between -0.5 and 0.5, z is -1,
    /// and both are scaled by coverDistance; with coverDistance 4 the point is about 4 units back
    /// and up to 2 sideways.
    /// </summary>
    void Cover_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        // Stopping distance 0 lets the agent reach the exact point; every exit from Cover,
        // AvoidDamage and the rune states restores it from stopingDistance.
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(UnityEngine.Random.Range(0.5f, -0.5f), 0, -1) * coverDistance));
    }
    void Cover_Update()
    {
        
        // Within half a unit of the cover point, the boss resumes chasing through Move.
        if(enemyNavMesh.remainingDistance <= 0.5f)
        {
            fsm.ChangeState(States.Move);
        }
    }
    void Cover_Exit()
    {
        // The int overload of Random.Range excludes its max, so this sets 4 or 5; coverTime is set
        // to 3, both of which feed the cover test in the choose methods.
        attackInSamePosition = UnityEngine.Random.Range(4, 6);
        coverTime = 3;

        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }


    void AvoidDamage_Enter()
    {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        // Same pattern as Cover, but forward: about 3 units ahead, with up to 1.5 units of
        // sideways offset.
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(UnityEngine.Random.Range(0.5f, -0.5f), 0, 1) * 3));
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



    /// <summary>
    /// The destination is taken once from nearestRune; if the rune moves, the path does not follow
    /// it.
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
        // A destroyed rune compares false in Unity, so this leaves the state once the rune is
        // gone.
        if(!nearestRune)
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
        // The null check allows for the life rune having disappeared between the choice and entry.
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
        // Points the agent back at the target so Move starts from the right path; this assumes
        // setTarget is still set.
        NavigationExtension.setDestination(enemyNavMesh, setTarget.transform.position);
    }


    IEnumerator Skill1_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_1, 0);
        yield return new WaitForSeconds(skill1RecuperationTime);
        FindTargetByDistance(searchEnemyRadius);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill2_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_2, 1);
        yield return new WaitForSeconds(skill2RecuperationTime);
        FindTargetByDistance(searchEnemyRadius);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill3_Enter()
    {
        hero.Observer().CallCmd_HeroSkill(skill_3, 2);
        yield return new WaitForSeconds(skill3RecuperationTime);
        FindTargetByDistance(searchEnemyRadius);
        fsm.ChangeState(States.ChooseAction);
    }
   
    IEnumerator Skill4_Enter()
    {
        _enrage = true;
        _skill4Coldown = skill_4Coldown;
        // Sets _enrage and restarts the cooldown before casting; the cast goes through skill
        // button slot 2.
        hero.Observer().CallCmd_HeroSkill(skill_4, 2);
        yield return new WaitForSeconds(skill4RecuperationTime);
        FindTargetByDistance(searchEnemyRadius);
        fsm.ChangeState(States.ChooseAction);
    }

    void Skill5_Enter()
    {
        _skill5Coldown = skill_5Coldown;
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Observer().CallCmd_HeroSkill(skill_5, 0);
    }
    void Skill5_Update()
    {
        // The public field itself counts down, and Skill5_Exit resets it to 2.5, so the first cast
        // lasts the Inspector value and later casts last 2.5 s.
        skill5RecuperationTime -= Time.deltaTime;

        // While the skill runs, the boss keeps chasing the target instead of standing still.
        if (setTarget != null)
        {
            MoveToPosition(setTarget.transform.position);
        }

        if (skill5RecuperationTime <= 0)
        {
            fsm.ChangeState(States.ChooseAction);
        }
    }
    void Skill5_Exit()
    {
        skill5RecuperationTime = 2.5f;
    }

    IEnumerator Enrage_Enter()
    {
        // Waits for the current value of skill5RecuperationTime, then re-targets; it makes no
        // state change itself.
        yield return new WaitForSeconds(skill5RecuperationTime);
        FindTargetByDistance(searchEnemyRadius);
    }




    /// <summary>
    /// Rebuilds the rune lists from every object tagged "Item": an object with the life-rune clone
    /// name goes to lifeRune, and all others are packed into otherRune.
    /// </summary>
    public void FindRune()
    {
        int j = 0;

        rune = GameObject.FindGameObjectsWithTag("Item");

        // Sized for every item, so the trailing slots stay null when a life rune is found; readers
        // skip null entries.
        otherRune = new GameObject[rune.Length];

        for (int i = 0; i < rune.Length; i++)
        {
            if (rune[i].gameObject.name == "Runa_HP(Clone)")
            {
                // If several match, the last one wins; lifeRune is not cleared when none is found,
                // but a destroyed one then tests false.
                lifeRune = rune[i];
            }
            else
            {
                otherRune.SetValue(rune[i], j);
                j++;
            }
        }
    }

    /// <summary>
    /// Returns the closest non-life rune whose distance lies in [minDistance, maxDistance], or null
    /// if none does, and stores it in nearestRune.
    /// </summary>
    public GameObject CatchRuneInRange(float minDistance, float maxDistance)
    {

        float minDist2 = Mathf.Infinity;
        nearestRune = null;

        // Squared bounds allow comparison with sqrMagnitude without square roots; min 1 and max 10
        // become 1 and 100, so a rune 6 units away (36) qualifies.
        minDistance *= minDistance;
        maxDistance *= maxDistance;

        if (otherRune != null)
        {
            for (int i = 0; i < otherRune.Length; i++)
            {
                if (otherRune[i])
                {
                    diference = otherRune[i].transform.position - this.transform.position;
                    float dist2 = diference.sqrMagnitude;

                    if (dist2 < minDist2)
                    {
                        if(dist2 >= minDistance && dist2 <= maxDistance)
                        {
                            nearestRune = otherRune[i];
                            minDist2 = dist2;
                        }
                    }
                }
            }
        }

        // nearestRune is cleared first, so null is returned when nothing is in range.
        selectedNearestRune = nearestRune;

        return selectedNearestRune;
    }

    void OnTriggerStay(Collider other)
    {
        // Each physics step inside a "DamageZone" trigger switches to AvoidDamage, unless fsm is
        // not yet set up, the boss cannot act, it is already dodging or it is stunned.
        if (fsm != null && this.Hero().Controller().CanMakeAction() && other.CompareTag("DamageZone") && fsm.State != States.AvoidDamage && fsm.State != States.Stuned)
        {
            fsm.ChangeState(States.AvoidDamage);
        }
    }
}
