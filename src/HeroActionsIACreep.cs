/*
 * Runs creep AI on the server: it follows the good or bad waypoint path chosen by tag and
 * retargets every 0.3 seconds to the nearest living enemy within distanceToGoForTarget. Update
 * chases and attacks that target while it is in range; otherwise it walks the waypoints, moving on
 * once within 2 units of each. Non-server peers drop both the NavMeshAgent and this component. The
 * rune methods do nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class HeroActionsIACreep : HeroActionsIABase
{
    [Header("Type of hero behaviour")]
    public HeroType HeroType;
    public enum PathType
    {
        Good,
        Bad,
    }

    public PathType pathToFolow;
    public float distanceToGoForTarget = 5;
    public float stoppingDistance = 1;

    public float attackTime;

    [SerializeField]
    GameObject path;
    [SerializeField]
    Transform[] pathPositions;
    int pathIndex = 1;

    float _distanceToGoForTarget =100;

    private void Start()
    {
        if (!hero.Observer().isServer) 
        {
            // Non-server peers remove both the NavMeshAgent and this AI component.
            UnityEngine.Object.Destroy(hero.Observer().GetComponent<NavMeshAgent>());
            Destroy(gameObject.GetComponent<HeroActionsIACreep>());
        } 
        else
        {
            switch (pathToFolow)
            {
                case PathType.Good:
                    path = GameObject.FindGameObjectWithTag("PathGood");
                    break;
                case PathType.Bad:
                    path = GameObject.FindGameObjectWithTag("PathBad");
                    break;
            }

            // GetComponentsInChildren includes the path object's own Transform, so index 0 is the
            // path root and the first destination; pathIndex starts at 1 for the first child.
            pathPositions = path.GetComponentsInChildren<Transform>();
            currentPathPosition = pathPositions[0].transform.position;
            _distanceToGoForTarget = distanceToGoForTarget;
        
            // Access the NavMesh Component
            enemyNavMesh = hero.Observer().GetComponent<NavMeshAgent>();

            if (!enemyNavMesh)
            {
                Debug.LogError("NavMesh component missing from this gameobject");
            }
            else
            {
                // Get the first target location
                enemyNavMesh.destination = currentPathPosition;

                //half running speed
                enemyNavMesh.speed = (hero.Controller().originalRunSpeed / 2);
                enemyNavMesh.stoppingDistance(stoppingDistance);
            }
        
            characterTeam = hero.Observer().characterTeam;

            lastPosition = transform.position;
            currentPosition = transform.position;

            middleEnergyPoint = hero.Observer().net_maxEnergyPoint / 2;
            maxHitPoint = hero.GetMaxPoint();

            // Retargets 1 second after start and then every 0.3 seconds.
            InvokeRepeating("SetTargetIA", 1, 0.3f);
        }
    }

    private void Update()
    {
        UpdateTimers();

        if (hero.IsStuned() || hero.IsDead())
        {
            c.StopAll();
        }

        // A dead creep holds still and skips the rest of the frame.
        if (hero.IsDead())
        {
            enemyNavMesh.destination = transform.position;
            return;
        }

        currentPosition = transform.position;

        if (currentPosition != lastPosition)
        {
            hero.Controller().setAnimation_Running(true);
        }

        lastPosition = transform.position;

        // distancePlayer is refreshed only by SetTargetIA when a target is set, so this check uses
        // the value from the last retarget.
        if (distancePlayer <= distanceToGoForTarget && setTarget && !targetHeroComponent.IsDead())
        {
            enemyNavMesh.destination = hero.Controller().target.transform.position;

            if (!CanMakeSomething())
            {
                enemyNavMesh.isStopped(true);
                hero.Controller().setAnimation_Running(false);
            }
            else
            {
                enemyNavMesh.isStopped(false);
            }

            OffenciveActions();
        }
        else
        {
            enemyNavMesh.destination = currentPathPosition;
            // While walking waypoints, the agent pauses whenever the hero cannot act.
            enemyNavMesh.isStopped(!CanMakeSomething());

            // Moves to the next waypoint within 2 units; once pathIndex reaches the count, the
            // creep stays on the last point. With four transforms it visits the root, then
            // children 1 to 3, and holds at the third child.
            if (enemyNavMesh.remainingDistance <= 2f && pathIndex < pathPositions.Length)
            {
                currentPathPosition = pathPositions[pathIndex].transform.position;
                pathIndex++;

                enemyNavMesh.destination = currentPathPosition;
            }
        }
    }

    /// <summary>
    /// Fill the enemys vector with every enemy of the creep in scene, then selecte the one closers to the hero as target
    /// </summary>
    public override void SetTargetIA() // responsible of selecting the player thats gonna be attack by the AI
    {
        int c = 0;
        heroesInScene = GameObject.FindGameObjectsWithTag("Player");
        // look for enemys 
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
        System.Array.Clear(enemys, c, enemys.Length - c);

        // set up the nearest target
        float _distance = Mathf.Infinity;

        // Squared so it compares directly with sqrMagnitude: a 5-unit radius gives 25, and an
        // enemy offset by (3,0,4) is exactly 25 and still accepted.
        _distanceToGoForTarget = distanceToGoForTarget * distanceToGoForTarget;

        if (enemys != null)
        {
            for (int i = 0; i < enemys.Length; i++)
            {
                if (enemys[i]) // can be destroyed
                {
                    diference = enemys[i].transform.position - transform.position;
                    float Distance = diference.sqrMagnitude;

                    // setTarget is not cleared first, so if nobody is within range the previous
                    // target stays set.
                    if (Distance < _distance && Distance >= 0 && Distance <= _distanceToGoForTarget)
                    {
                        setTarget = enemys[i];
                        _distance = Distance;
                    }
                }
            }

            if (setTarget)
            {
                // Stores the real distance, not the squared one, which Update compares with
                // distanceToGoForTarget.
                distancePlayer = Vector3.Distance(this.transform.position, setTarget.transform.position);
                hero.Controller().target = setTarget;
                targetHeroComponent = setTarget.GetComponent<Hero>();
            }
        }
    }

   
    //--------------------Actions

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

    public override void ApplyAttack()
    {
        if (CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
        {
            // Same 1-2-3 attack cycle and 2-second window as the hero AI.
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

            c.timeToreset = 2;
            c.attackNumber++;
        }
    }

    public override bool ApplySkill(int id_skill_button)
    {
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

    public void RangeBehaviour()
    {
        // A range creep fires when within 7 units both along the path and in a straight line, at
        // most once per attackTime.
        if (_attackTime <= 0 && enemyNavMesh.remainingDistance <= 7 && distancePlayer <= 7)// RANGE ATTACK
        {
            ApplyAttack();
            _attackTime = attackTime;
        }
    }

    public void MeleeBehaviour()
    {
        if (_timeForInterrupSkill <= 0 && enemyNavMesh.remainingDistance <= 2 && distancePlayer <= 2)
        {
            // No timer is set here, so melee attacks are limited only by ApplyAttack's action and
            // energy checks.
            ApplyAttack();
        }
    }

    public override void OffenciveActions()
    {
        if (enemyNavMesh.stoppingDistance != stoppingDistance)
        {
            // Resets the stopping distance to the configured value before acting.
            enemyNavMesh.stoppingDistance(stoppingDistance);
        }

        ApplyAction();
    }

    public override void FindRune()
    {
        
    }

    public override void CatchRuneInRange(float minDistance, float maxDistance)
    {
        
    }

    public override void GoforRune(GameObject rune)
    {
        
    }

    public override void UpdateActions()
    {
        
    }
}
