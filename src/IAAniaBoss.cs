/*
 * Drives a boss hero on the server through a state machine. Start sets up the nav agent and the
 * fsm. The fsm then cycles between ChooseAction and action states: Move, Attack, Cover, rune
 * pickup and five skill states, and each action state returns to ChooseAction when done. Every
 * decision is made in a fixed priority order that reads shared fields: the target, distances,
 * cooldown timers, health against lifePartValueTrigger, and the _enrage flag that Skill4 sets.
 * FindRune refreshes the rune arrays every three seconds, CatchRuneInRange picks nearestRune from
 * them, and GoForRune_Enter walks to it, while standing in a DamageZone trigger interrupts into
 * AvoidDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;
using StateMachine;

public class IAAniaBoss : SimpleIA {
    [Header("SKill slot 0")]
    [Header("SKills Settings.")]
    public short skill_1;
    /// <summary>
    /// Skill 1 is launched only when the target distance lies strictly between min and max; with 2
    /// and 8, a target at 5 qualifies but one at exactly 8 does not.
    /// </summary>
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

    [Header("SKill slot 3")]
    [Space]
    public short skill_4;
    /// <summary>
    /// Seconds between Skill4 casts; Start copies it into _skill4Coldown, so the first cast also
    /// waits this long, and Skill4_Enter restarts the timer on each cast.
    /// </summary>
    public float skill_4Coldown;
    public float minDistanceToLaunchSkill4;
    public float maxDistanceToLaunchSkill4;

    [Header("SKill slot 4")]
    [Space]
    public short skill_5;
    /// <summary>
    /// Skill 5 is gated by this timer instead of a skill-slot cooldown, and SkillActionsPack2 makes
    /// no energy check for it.
    /// </summary>
    public float skill_5Coldown;
    public float minDistanceToLaunchSkill5;
    public float maxDistanceToLaunchSkill5;

    [Space]
    [Header("Cover")]
    public float startCoverAt;
    /// <summary>
    /// Distance the boss backs away along its local -Z when it takes cover.
    /// </summary>
    public float coverDistance;

    /// <summary>
    /// Seconds each skill state waits after sending its command before returning to ChooseAction.
    /// </summary>
    public float skill1RecuperationTime = 2;
    public float skill2RecuperationTime = 2;
    public float skill3RecuperationTime = 2;
    public float skill4RecuperationTime = 2;
    public float skill5RecuperationTime = 2;

    [Header ("Rune search")]
    public float maxDistanceForSearch = 10;
    /// <summary>
    /// Divisor of max points: with a max of 1000 and a value of 2, lifePartValueTrigger becomes
    /// 500, so Skill4 and the life rune are sought at 500 points or fewer.
    /// </summary>
    public float livePartToSearchLifeRune = 2;
    /// <summary>
    /// All objects tagged Item, refreshed by FindRune; otherRune refers to the same array.
    /// </summary>
    internal GameObject[] rune;
    internal GameObject[] otherRune;
    /// <summary>
    /// Holds the last Runa_HP(Clone) object found; it stays set until destroyed, after which
    /// Unity's bool test reads it as false.
    /// </summary>
    internal GameObject lifeRune;
    internal GameObject selectedNearestRune;
    /// <summary>
    /// Written by every CatchRuneInRange call and read by GoForRune_Enter, so GoForRune must be
    /// entered right after a call that found a rune.
    /// </summary>
    internal GameObject nearestRune;
    internal float lifePartValueTrigger;

    /// <summary>
    /// Set by Skill4 and never cleared in this class; while it is set, the SkillActionsPack2
    /// branches become reachable.
    /// </summary>
    private bool _enrage;
    private bool _lifeRegen;

    private float _skill4Coldown;
    private float _skill5Coldown;

    // Use this for initialization
    void Start() {
        // Only the server instance runs the AI; clients remove the SimpleIA component, and none of
        // the setup below runs there.
        if (!hero.Observer().isServer) {
            Destroy(gameObject.GetComponent<SimpleIA>());
        } else {
            lifePartValueTrigger = Hero().GetMaxPoint() / livePartToSearchLifeRune;
            enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
            // The agent moves at half the hero's run speed, so a run speed of 6 gives 3.
            enemyNavMesh.speed = Hero().GetRunSpeed() / 2;
            characterTeam = hero.Observer().characterTeam;

            // The rune arrays stay null until the first FindRune call at 3 s, so CatchRuneInRange
            // has to tolerate a null otherRune, which it does.
            InvokeRepeating("FindRune", 3, 3);
            // The methods below named State_Enter, State_Update, State_FixedUpdate and State_Exit
            // are the fsm's handlers for each state.
            fsm = StateMachine<States>.Initialize(this, States.Init);

            _skill4Coldown = skill_4Coldown;
            _skill5Coldown = skill_5Coldown;
        }
    }

    /// <summary>
    /// Counts both cooldown timers down by the frame time and stops once they reach zero or below;
    /// a timer at or below zero means that skill is ready.
    /// </summary>
    public override void UpdateActions() {
        if (_skill4Coldown > 0)
            _skill4Coldown -= Time.deltaTime;

        if (_skill5Coldown > 0)
            _skill5Coldown -= Time.deltaTime;
    }

    IEnumerator Init_Enter() {
        yield return new WaitForSeconds(0.1f);
        fsm.ChangeState(States.SearchTarget);
    }

    void SearchTarget_Update() {
        // Stays in this state until a live target is set, picking one by radius or at random.
        if (setTarget == null || targetHeroComponent.IsDead()) {
            if (searchByDistance) {
                FindTargetByDistance(searchEnemyRadius);
            } else {
                SetRandomEnemyTarget();
            }

        } else {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    /// <summary>
    /// Branches are tried in order, so earlier ones win: health-triggered Skill4, cover, attack at
    /// zero run speed, rune pickup, life rune, enraged skills, normal skills, cover again, in-range
    /// attack, then Move.
    /// </summary>
    void ChooseAction_Enter() {
        if (setTarget == null || targetHeroComponent.IsDead()) {
            fsm.ChangeState(States.SearchTarget);
        } else if (Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && Hero().GetPoint() <= lifePartValueTrigger) {
            fsm.ChangeState(States.Skill4);
        } else if (Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0) {
            fsm.ChangeState(States.Cover);
        } else if (Hero().Controller().CanMakeAction() && hero.GetRunSpeed() == 0 && attakRange > 3) {
            fsm.ChangeState(States.Attack);
        } else if (Hero().Controller().CanMakeAction() && CatchRuneInRange(1, maxDistanceForSearch) != null) {
            fsm.ChangeState(States.GoForRune);
        } else if (Hero().GetPoint() <= lifePartValueTrigger && lifeRune) {
            fsm.ChangeState(States.GoForLifeRune);
        } else if (_enrage && !targetHeroComponent.IsStuned() && Hero().Controller().CanMakeAction() && SkillActionsPack2()) {
            Debug.Log("SkillActionsPack2 selected");
        } else if (Hero().Controller().CanMakeAction() && SkillsActions()) {
            Debug.Log("SkillsActions selected");
        } else if (Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0) {
            fsm.ChangeState(States.Cover);
        } else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange) {
            fsm.ChangeState(States.Attack);
        } else if (Hero().Controller().CanMakeAction() && TargetDistance() >= attakRange) {
            fsm.ChangeState(States.Move);
        } else {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void ChooseAction_Update() {
        // Each frame a shorter list is rechecked, and Cover is the fallback when nothing else
        // applies.
        if (Hero().Controller().CanMakeAction() && TargetDistance() < startCoverAt && coverTime <= 0 || attackInSamePosition <= 0) {
            fsm.ChangeState(States.Cover);
        } else if (hero.GetRunSpeed() == 0 && attakRange > 3) {
            fsm.ChangeState(States.Attack);
        } else if (Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && Hero().GetPoint() <= lifePartValueTrigger) {
            fsm.ChangeState(States.Skill4);
        } else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange) {
            fsm.ChangeState(States.Attack);
        } else if (TargetDistance() >= attakRange) {
            fsm.ChangeState(States.Move);
        } else {
            fsm.ChangeState(States.Cover);
        }
    }

    void Move_Enter() {
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.isStopped(enemyNavMesh, false);
    }

    void Move_FixedUpdate() {

        // Runs each physics step while chasing; the target is re-pathed only when no other state
        // is chosen.
        if (Hero().IsDead()) {
            fsm.ChangeState(States.Dead);
        } else if (setTarget == null || targetHeroComponent.IsDead()) {
            fsm.ChangeState(States.SearchTarget);
        } else if (Hero().Controller().CanMakeAction() && _skill4Coldown <= 0 && skill_4 >= 0 && Hero().GetPoint() <= lifePartValueTrigger) {
            fsm.ChangeState(States.Skill4);
        } else if (_enrage && targetHeroComponent.IsStuned() && Hero().Controller().CanMakeAction() && SkillActionsPack2()) {
            Debug.Log("SkillActionsPack2 selected");
        } else if (Hero().Controller().CanMakeAction() && SkillsActions()) {
            Debug.Log("SkillsActions selected");
        } else if (hero.GetRunSpeed() == 0 && attakRange >= 3) {
            fsm.ChangeState(States.Attack);
        } else if (Hero().Controller().CanMakeAction() && Hero().GetPoint() <= lifePartValueTrigger && lifeRune) {
            fsm.ChangeState(States.GoForLifeRune);
        } else if (Hero().Controller().CanMakeAction() && CatchRuneInRange(1, maxDistanceForSearch) != null) {
            fsm.ChangeState(States.GoForRune);
        } else if (_attackSpeed <= 0 && TargetDistance() <= attakRange && TargetPathDistance() <= attakRange) {
            fsm.ChangeState(States.Attack);
        } else {
            MoveToPosition(setTarget.transform.position);
        }
    }

    /// <summary>
    /// Stopping the agent on exit keeps it from drifting while another state runs.
    /// </summary>
    void Move_Exit() {
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    IEnumerator Attack_Enter() {
        // Retargets the nearest enemy before attacking; each attack lowers attackInSamePosition,
        // and once it reaches 0 the cover checks fire.
        FindTargetByDistance(searchEnemyRadius);
        attackInSamePosition--;
        transform.LookAt(setTarget.transform);
        _attackSpeed = attackSpeed;

        ApplyAttack();

        // The state holds for attackSpeed seconds, then turns to the target again and returns to
        // ChooseAction.
        yield return new WaitForSeconds(attackSpeed);

        transform.LookAt(setTarget.transform);
        fsm.ChangeState(States.ChooseAction);
    }

    void Stuned_Enter() {
        // Setting the destination to the current position cancels the path in progress.
        NavigationExtension.isStopped(enemyNavMesh, true);
        NavigationExtension.setDestination(enemyNavMesh, transform.position);
    }

    void Stuned_Update() {
        if (!hero.IsStuned()) {
            if (searchByDistance) {
                fsm.ChangeState(States.SearchTarget);
            } else {
                fsm.ChangeState(States.ChooseAction);
            }

        }
    }

    void Dead_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, true);
    }

    void Dead_Update() {
        // The boss leaves Dead only once the hero is alive again.
        if (!hero.IsDead()) {
            fsm.ChangeState(States.ChooseAction);
            NavigationExtension.isStopped(enemyNavMesh, true);
        }
    }

    void Cover_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        // A stopping distance of 0 lets the agent reach the exact cover point, which Cover_Update
        // tests with a 0.5 tolerance; Cover_Exit restores stopingDistance.
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        // Local point behind the boss: with coverDistance 4 and a sideways jitter of 0.3, (0.3, 0,
        // -1) * 4 = (1.2, 0, -4), which is then converted to world space.
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(Random.Range(0.5f, -0.5f), 0, -1) * coverDistance));
    }

    void Cover_Update() {
        // Once the cover point is reached, the boss goes back to chasing.
        if (enemyNavMesh.remainingDistance <= 0.5f) {
            fsm.ChangeState(States.Move);
        }
    }

    void Cover_Exit() {
        // Integer Random.Range excludes its upper bound, so 4 or 5 attacks follow before
        // attackInSamePosition forces cover again; coverTime 3 makes the distance-based cover
        // check fail until it drops to 0 or below.
        attackInSamePosition = Random.Range(4, 6);
        coverTime = 3;
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }

    void AvoidDamage_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        // Moves 3 units along local +Z, with up to 1.5 units of sideways jitter.
        NavigationExtension.setDestination(enemyNavMesh, transform.TransformPoint(new Vector3(Random.Range(0.5f, -0.5f), 0, 1) * 3));
    }

    void AvoidDamage_Update() {
        if (enemyNavMesh.remainingDistance <= 0.5f) {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void AvoidDamage_Exit() {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }

    void GoForRune_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        // nearestRune must be non-null here; it comes from the CatchRuneInRange call that chose
        // this state.
        NavigationExtension.setDestination(enemyNavMesh, nearestRune.transform.position);
    }

    void GoForRune_Update() {
        // A rune that has been picked up or destroyed reads as false, which ends the trip.
        if (!nearestRune) {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void GoForRune_Exit() {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
    }

    void GoForLifeRune_Enter() {
        NavigationExtension.isStopped(enemyNavMesh, false);
        hero.Controller().setAnimation_Running(true);
        NavigationExtension.stoppingDistance(enemyNavMesh, 0);
        // The check covers the case where the life rune is gone between choosing this state and
        // entering it.
        if (lifeRune) {
            NavigationExtension.setDestination(enemyNavMesh, lifeRune.transform.position);
        }

    }

    void GoForLifeRune_Update() {
        if (!lifeRune) {
            fsm.ChangeState(States.ChooseAction);
        }
    }

    void GoForLifeRune_Exit() {
        NavigationExtension.isStopped(enemyNavMesh, true);
        hero.Controller().setAnimation_Running(false);
        NavigationExtension.stoppingDistance(enemyNavMesh, stopingDistance);
        // Once the life rune trip ends, the agent is pointed back at the target.
        NavigationExtension.setDestination(enemyNavMesh, setTarget.transform.position);
    }

    IEnumerator Skill1_Enter() {
        // Each skill state sends the skill command, then waits its recuperation time before
        // returning to ChooseAction.
        hero.Observer().CallCmd_HeroSkill(skill_1, 0);
        yield return new WaitForSeconds(skill1RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill2_Enter() {
        hero.Observer().CallCmd_HeroSkill(skill_2, 1);
        yield return new WaitForSeconds(skill2RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill3_Enter() {
        hero.Observer().CallCmd_HeroSkill(skill_3, 2);
        yield return new WaitForSeconds(skill3RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill4_Enter() {
        // Casting Skill4 sets _enrage for the rest of the object's life and restarts the Skill4
        // cooldown.
        _enrage = true;
        _skill4Coldown = skill_4Coldown;
        hero.Observer().CallCmd_HeroSkill(skill_4, 2);
        yield return new WaitForSeconds(skill4RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Skill5_Enter() {
        // Restarting _skill5Coldown here is what gates the next time SkillActionsPack2 can pick
        // skill 5.
        _skill5Coldown = skill_5Coldown;
        hero.Observer().CallCmd_HeroSkill(skill_5, 0);
        yield return new WaitForSeconds(skill4RecuperationTime);
        fsm.ChangeState(States.ChooseAction);
    }

    IEnumerator Enrage_Enter() {
        yield return new WaitForSeconds(skill5RecuperationTime);
    }



    /// <summary>
    /// Runs every 3 s on the server; lifeRune keeps the last matching object seen and is not
    /// cleared when none is found.
    /// </summary>
    public void FindRune() {
        int count = 0;
        rune = GameObject.FindGameObjectsWithTag("Item");
        // otherRune refers to the same array as rune, so non-life runes are packed to the front in
        // place; entries past count are cleared.
        otherRune = rune;
        for (int i = 0; i < rune.Length; i++) {
            // Life runes are recognised only by this exact instance name.
            if (rune[i].name == "Runa_HP(Clone)") {
                lifeRune = rune[i];
            } else {
                otherRune.SetValue(rune[i], count);
                count++;
            }
        }
        // Example: tagged objects [A, HP, B]; the loop writes A to slot 0 and B to slot 1, and the
        // clear nulls slot 2, leaving [A, B, null].
        System.Array.Clear(otherRune, count, otherRune.Length - count);
    }

    /// <summary>
    /// Returns the nearest non-life rune between the two distances; when none is in range, null is
    /// returned.
    /// </summary>
    public GameObject CatchRuneInRange(float minDistance, float maxDistance) {
        float currentDistanceQuantity = Mathf.Infinity;
        nearestRune = null;
        // The bounds are squared so they can be compared with sqrMagnitude without square roots:
        // min 1 and max 10 become 1 and 100, so a rune 5 units away (25) qualifies.
        minDistance *= minDistance;
        maxDistance *= maxDistance;
        if (otherRune != null) {
            for (int i = 0; i < otherRune.Length; i++) {
                // Skips the cleared tail slots and runes destroyed since the last FindRune.
                if (otherRune[i]) {
                    diference = otherRune[i].transform.position - transform.position;
                    float currentDistanceCalc = diference.sqrMagnitude;
                    if (currentDistanceCalc < currentDistanceQuantity && currentDistanceCalc >= minDistance && currentDistanceCalc <= maxDistance) {
                        nearestRune = otherRune[i];
                        currentDistanceQuantity = currentDistanceCalc;
                    }
                }
            }
        }
        selectedNearestRune = nearestRune;
        return selectedNearestRune;
    }

    /// <summary>
    /// Tries skill 1, then skill 3; each needs a range match, a ready cooldown slot and enough
    /// energy for the skill bound to that button index.
    /// </summary>
    bool SkillsActions() {
        if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost) {
            fsm.ChangeState(States.Skill1);
            return true;
        } else if (skill_3 >= 0 && minDistanceToLaunchSkill3 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill3 && c.skillManager.coldownSlots[2] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[2]).energyCost) {
            fsm.ChangeState(States.Skill3);
            return true;
        } else {
            return false;
        }
    }
    bool SkillActionsPack2() {
        // Tries skill 5 first, then skill 2; callers reach this only while _enrage is set.
        if (skill_5 >= 0 && minDistanceToLaunchSkill5 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill5 && _skill5Coldown <= 0) {
            fsm.ChangeState(States.Skill5);
            return true;
        } else if (skill_2 >= 0 && minDistanceToLaunchSkill2 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill2 && c.skillManager.coldownSlots[1] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[1]).energyCost) {
            fsm.ChangeState(States.Skill2);
            return true;
        } else {
            return false;
        }
    }
    bool SkillActionsPack3() {
        if (skill_1 >= 0 && minDistanceToLaunchSkill1 < TargetDistance() && TargetDistance() < maxDistanceToLaunchSkill1 && hero._skill.coldownSlots[0] <= 0 && hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[0]).energyCost) {
            fsm.ChangeState(States.Skill1);
            return true;
        } else {
            return false;
        }
    }

    void OnTriggerStay(Collider other) {
        // fsm is null on clients and before Start, which is why it is checked; AvoidDamage and
        // Stuned are not interrupted.
        if (fsm != null && Hero().Controller().CanMakeAction() && other.CompareTag("DamageZone") && fsm.State != States.AvoidDamage && fsm.State != States.Stuned) {
            fsm.ChangeState(States.AvoidDamage); //Foge de técnicas visíveis no solo
        }
    }

}
