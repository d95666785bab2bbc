/*
 * Runs hero AI on the server; on other peers the component removes itself. Start sets up the
 * NavMeshAgent, picks a random living enemy and scans for rune items every four seconds. Each
 * frame Update counts down the timers and switches the agent and running animation on or off. It
 * then seeks runes and calls OffenciveActions, which chases the target and hands off to
 * RangeBehaviour or MeleeBehaviour by HeroType. The shared takingPosition flag is set by GoforRune
 * and the MoveToPisition coroutine; while it is set, OffenciveActions stops steering toward the
 * target, so detours finish before the chase resumes. Skills and attacks go out as commands
 * through the hero's Observer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class HeroActionsIA : HeroActionsIABase
{

    [Header("Type of hero behaviour")]
    public HeroType HeroType;

    public float distanceSpellModif;
    public float attackTime, skillTime;
    [Tooltip("part of life to search for life item")]
    public int partOfLife = 2;
    public float stoppingDistance = 1;

    private void Start()
    {
        // sp no somos el server destruimos la IA
        if (!hero.Observer().isServer)
        {
            // Only the server runs this AI, so on other peers it removes itself and returns before
            // touching the agent.
            UnityEngine.Object.Destroy(this.gameObject.GetComponent<HeroActionsIA>());
            return;
        }

        // Access the NavMesh Component
        enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();
        if (!enemyNavMesh) Debug.LogError("NavMesh component missing from this gameobject");

        characterTeam = hero.Observer().characterTeam;

        lastPosition = transform.position;
        currentPosition = transform.position;
        // The agent moves at half the controller's original run speed, so 8 becomes 4.
        enemyNavMesh.speed = (hero.Controller().originalRunSpeed / 2);
        enemyNavMesh.stoppingDistance(stoppingDistance);

        //Seach the first target
        SetTargetIA();

        // This is half of max energy; RangeBehaviour halves it again for its attack threshold.
        middleEnergyPoint = hero.Observer().net_maxEnergyPoint / 2;
        maxHitPoint = hero.GetMaxPoint();

        // Rescans the Item-tagged objects after 4 seconds and then every 4 seconds, so the rune
        // arrays can be up to 4 seconds old; the bool checks on each entry skip runes destroyed
        // since then.
        InvokeRepeating("FindRune", 4, 4);
    }

    void Update()
    {
        // Timers tick before any decision so the cooldown checks below see this frame's elapsed
        // time.
        UpdateTimers();

        if (hero.IsStuned() || hero.IsDead())
        {
            c.StopAll();
        }

        // Acts only while a target exists and is alive; otherwise the else branch picks a new
        // target and halts.
        if (setTarget && !targetHeroComponent.IsDead())
        {
            distancePlayer = Vector3.Distance(this.transform.position, setTarget.transform.position);

            currentPosition = transform.position;

            // The running animation is turned on whenever the hero moved since the previous frame;
            // it is turned off only when the hero cannot act or has no target.
            if (currentPosition != lastPosition)
            {
                hero.Controller().setAnimation_Running(true);
            }

            lastPosition = transform.position;

            if (!CanMakeSomething())
            {
                enemyNavMesh.isStopped(true);
                hero.Controller().setAnimation_Running(false);
            }
            else
            {
                enemyNavMesh.isStopped(false);
            }

            // The life rune takes priority once hit points fall to maxHitPoint / partOfLife; with
            // 200 max and partOfLife 2 that means 100 or less. Otherwise the nearest other rune
            // between 1 and 7 units away is sought.
            if (lifeRune && hero.GetPoint() <= maxHitPoint / partOfLife) // go for the life rune
            {
                GoforRune(lifeRune);
            }
            else //take nearest rune
            {
                CatchRuneInRange(1, 7);
            }

            // Runs after rune seeking because GoforRune sets takingPosition, which makes
            // OffenciveActions leave the rune destination alone instead of replacing it with the
            // target's position.
            OffenciveActions();
        }
        else
        {
            SetTargetIA();
            // Setting the destination to the current position halts the agent until a new target
            // is found.
            enemyNavMesh.destination = this.transform.position;
            hero.Controller().setAnimation_Running(false);
        }
    }

    

    /// <summary>
    /// Seach all the hero tagged with 'Player' and put a random living enemy in the setTarget
    /// </summary>
    public override void SetTargetIA() // responsible of selecting the player thats gonna be attack by the AI
    { 
        int c = 0;
        heroesInScene = GameObject.FindGameObjectsWithTag("Player");
        // look for enemys and not yourself
        for (int i = 0; i < heroesInScene.Length; i++)
        {
            if (heroesInScene[i] != this.gameObject
                && characterTeam != heroesInScene[i].GetComponent<Hero>().Observer().characterTeam
                && !heroesInScene[i].GetComponent<Hero>().IsDead())
            {
                enemys[c] = heroesInScene[i];
                c++;
            }
        }
        // Nulls the slots from c onward so heroes left over from an earlier, larger scan cannot be
        // picked.
        System.Array.Clear(enemys, c, enemys.Length - c);

        // Random.Range with ints excludes the upper bound, so only the c slots just filled can be
        // picked; with c = 0 this returns enemys[0], which is null.
        setTarget = enemys[Random.Range(0, c)];

        if (setTarget)
        {
            hero.Controller().target = setTarget;
            targetHeroComponent = setTarget.GetComponent<Hero>();
        }
    }

    public override void OffenciveActions()// produce the correct movement based on how far or close the target was
    {
        // While a rune detour or sidestep is under way, movement is left to it and no action is
        // chosen.
        if (!takingPosition)
        {
            enemyNavMesh.destination = hero.Controller().target.transform.position;

            if (enemyNavMesh.stoppingDistance != stoppingDistance)
            {
                // Restores the normal stopping distance after GoforRune or MoveToPisition set it
                // to 0.
                enemyNavMesh.stoppingDistance(stoppingDistance);
            }

            ApplyAction();
        }
    }

    public override void ApplyAction()
    {
        switch (HeroType)
        {
            case HeroType.RangeHero:
                RangeBehaviour();
                break;
            case HeroType.MeleeHero:
                MeleeBehaviour();
                break;
        }
    }

    //----------------------------------------- Actions

    public override void ApplyAttack()
    {
        if (CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
        {
            // The attack number cycles 1, 2, 3: after sending 3 it becomes 4, and the next call
            // resets it to 1. It also restarts at 1 once timeToreset has run out.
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

            // Each attack sets the 2-second combo window again.
            c.timeToreset = 2;
            c.attackNumber++;
        }
    }

    public override bool ApplySkill(int id_skill_button)
    {
        // The argument is a button slot; idSkillButton maps it to the skill id whose cooldown and
        // energy cost are checked. Returns true only when the command was sent.
        if (CanMakeSomething() && c.skillManager.coldownSlots[id_skill_button] <= 0) // skillcoldowns
        {
            if (hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[id_skill_button]).energyCost)
            {
                hero.Observer().CallCmd_HeroSkill((short)c.Hero().Observer().idSkillButton[id_skill_button], (short)id_skill_button);
                return true;
            }
        }

        return false;
    }

    //----------------------------------------- Runes

    /// <summary>
    /// Search the runes in scene, keep the life rune apart from the others
    /// </summary>
    public override void FindRune()
    {
        // otherRune is the same array as rune, so non-life runes are packed to the front and the
        // tail is cleared.
        int c = 0;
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
                otherRune[c] = rune[i];
                c++;
            }
        }
        System.Array.Clear(otherRune, c, otherRune.Length - c);
    }

    /// <summary>
    /// Select the nearest rune between the given distances and go for it
    /// </summary>
    public override void CatchRuneInRange(float minDistance, float maxDistance)
    {
        // Distances are compared squared to avoid square roots; with 1 and 7 the bounds become 1
        // and 49, so a rune offset by (2,0,3), squared 13, qualifies.
        float _distance = Mathf.Infinity;

        minDistance = minDistance * minDistance;
        maxDistance = maxDistance * maxDistance;

        if (otherRune != null)
        {
            for (int i = 0; i < otherRune.Length; i++)
            {
                if (otherRune[i]) // can be destroyed
                {
                    diference = otherRune[i].transform.position - transform.position;
                    float Distance = diference.sqrMagnitude;

                    if (Distance < _distance && Distance >= minDistance && Distance <= maxDistance)
                    {
                        nearestRune = otherRune[i];
                        _distance = Distance;
                    }
                }
            }
        }

        // nearestRune is a field and is not reset here, so when no rune is in range the last
        // chosen one is passed on; GoforRune ignores it once it has been destroyed.
        selectedNearestRune = nearestRune;
        GoforRune(selectedNearestRune);
    }

    public override void GoforRune(GameObject rune)
    {
        if (rune)
        {
            // goForRune records that a detour started, so the release below runs once the rune
            // disappears.
            goForRune = true;

            if (!takingPosition)
            {
                takingPosition = true;
                // Stopping distance 0 makes the agent walk all the way to the rune's position.
                enemyNavMesh.stoppingDistance(0);
            }

            enemyNavMesh.destination = rune.transform.position;
            hero.Controller().setAnimation_Running(true);
        }

        if (!rune && goForRune) // rune taken or destroyed
        {
            if (takingPosition)
            {
                // Clearing takingPosition hands movement back to OffenciveActions.
                takingPosition = false;
            }

            goForRune = false;
        }
    }

    /// <summary>
    /// Behaviour of range hero
    /// </summary>
    public void RangeBehaviour()
    {
        //--------------melee skills

        if (_skillTime <= 0 && hero._skill.coldownSlots[0] <= 0 && (targetHeroComponent.IsStuned() || targetHeroComponent.GetRunSpeed() <= 5))// MELEE AUTODEFENSE
        {
            // Each skill branch sets _skillTime, so later branches in the same frame fail their
            // _skillTime check. Slot 0 has priority, then slot 1, then slot 2, and at most one
            // skill is tried per skillTime window.
            _skillTime = skillTime;
            ApplySkill(0);
        }

        //---------------Range skills

        if (_skillTime <= 0 && hero._skill.coldownSlots[1] <= 0 && enemyNavMesh.remainingDistance <= distanceSpellModif && distancePlayer <= distanceSpellModif)// INTERRUMP SKILL
        {
            // Slot 1 needs the target within distanceSpellModif both along the agent's path and in
            // a straight line.
            _skillTime = skillTime;
            ApplySkill(1);
        }

        if (_skillTime <= 0 && hero._skill.coldownSlots[2] <= 0 && enemyNavMesh.remainingDistance <= 7 && distancePlayer <= 7)// RANGE DAMGE SKILL
        {
            _skillTime = skillTime;
            ApplySkill(2);
        }

        // TakePosition
        if (distancePlayer <= 3 && c.skillManager.coldownSlots[1] != 0)
        {
            // The offset (x,0,-1)*3, with x between -0.5 and 0.5, is doubled in MoveToPisition and
            // read in local space. That puts the point about 6 units behind the hero, with up to 3
            // units of sideways jitter.
            TakePosition(0.9f, 
                new Vector3(Random.Range(0.5f,- 0.5f), 0, -1) * 3);
        }

        //------------ Attack
        if (_attackTime <= 0 && hero.Observer().net_energyPoint >= middleEnergyPoint/2 && enemyNavMesh.remainingDistance <= 7 && distancePlayer <= 7)// ATTACK
        {
            // Attacking needs at least a quarter of max energy: with 100 max, middleEnergyPoint is
            // 50 and the threshold is 25.
            ApplyAttack();
            _attackTime = attackTime;
        }
    }

    /// <summary>
    /// behaviour of a melee hero
    /// </summary>
    public void MeleeBehaviour()
    {
        //--------------melee skills

        if (_skillTime <= 0 && hero._skill.coldownSlots[0] <= 0 && enemyNavMesh.remainingDistance <= 2 && distancePlayer <= 2) //SELFBUFF SKILL
        {
            // The self-buff does not set _skillTime; instead _timeForInterrupSkill blocks the
            // damage skill, the later slot-0 cast and normal attacks for 3 seconds.
            _timeForInterrupSkill = 3;
            ApplySkill(0);
        }

        if (distancePlayer <= 7 && enemyNavMesh.remainingDistance <= 1.5f && _skillTime <= 0 && hero._skill.coldownSlots[1] <= 0) // BEAM SKILL
        {
            // The beam is used only on a stunned or slowed target, meaning run speed 5 or less.
            if (targetHeroComponent.IsStuned() || targetHeroComponent.GetRunSpeed() <= 5)
            {
                _skillTime = skillTime;
                ApplySkill(1);
            }
        }

        if (_skillTime <= 0 && hero._skill.coldownSlots[2] <= 0 && _timeForInterrupSkill <= 0 && enemyNavMesh.remainingDistance <= distanceSpellModif && distancePlayer <= distanceSpellModif) // MELEE DAMAGE SKILL
        {
            _skillTime = skillTime;
            ApplySkill(2);
        }

        if (_skillTime <= 0 && hero._skill.coldownSlots[0] <= 0 && _timeForInterrupSkill <= 0 && enemyNavMesh.remainingDistance <= 1.5f && distancePlayer <= 1.5f) // SHOOT
        {
            _skillTime = skillTime;
            ApplySkill(0);
        }

        ////-----------normal attack

        if (_attackTime <= 0 && _timeForInterrupSkill <= 0 && enemyNavMesh.remainingDistance <= 2 && distancePlayer <= 2)// RANGE ATTACK
        {
            _attackTime = attackTime;
            ApplyAttack();
        }
    }

    public void TakePosition(float movingTime, Vector3 direction)
    {
        // Movement runs in a coroutine so the detour lasts movingTime seconds without blocking
        // Update.
        StartCoroutine(MoveToPisition(movingTime, direction));
    }

    private void OnTriggerStay(Collider other)
    {
        // Sidesteps out of a damage zone cast by another team, unless the hero is already moving
        // to a position.
        if (!takingPosition) if (other.tag == "DamageZone")
        {
            if (other.GetComponent<Damage>().casterTeam != hero.Observer().characterTeam) // Take Position if where standing in a spell zone
            {
                int[] i = { 1, -1 };
                // Direction (±1,0,1) becomes the local point (±2,0,2) in MoveToPisition, a
                // diagonal step forward to a random side.
                TakePosition(0.9f, new Vector3(i[Random.Range(0, i.Length)], 0, 1));
            }
        }
    }

    private IEnumerator MoveToPisition(float runningTime, Vector3 direction) // Move the player the given position for a given time
    {
        // takingPosition stays set for the whole wait, so OffenciveActions leaves the destination
        // alone; TransformPoint turns the local offset into a world point based on the hero's
        // current facing.
        takingPosition = true;
        enemyNavMesh.stoppingDistance(0);
        enemyNavMesh.destination = transform.TransformPoint(direction * 2);
        yield return new WaitForSeconds(runningTime);
        enemyNavMesh.stoppingDistance(stoppingDistance);
        takingPosition = false;
    }

    public override void UpdateActions()
    {
    }
}
