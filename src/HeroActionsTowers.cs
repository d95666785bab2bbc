/*
 * Runs tower AI on the server. Every 2 seconds after a 5-second delay, it picks the nearest living
 * enemy within distanceToShoot. Each physics step it aims launchPoint at that target and fires a
 * basic attack once TowerAttackTime has passed. Towers cast no skills and ignore runes.
 */
using UnityEngine;

public class HeroActionsTowers : HeroActionsIABase
{
    public Transform launchPoint;
    public float TowerAttackTime = 4;

    public float distanceToShoot = 10;
    /// <summary>
    /// _targetDistance starts at 10000 so no shot fires before a target has been measured.
    /// </summary>
    float _distancetoShot, _targetDistance = 10000;

    // Use this for initialization
    public void Start()
    {
        //not server destoy it
        if (!hero.Observer().isServer)
        {
            Destroy(gameObject.GetComponent<HeroActionsTowers>());
        }

        characterTeam = hero.Observer().characterTeam;
        
        _distancetoShot = distanceToShoot;

        // Get the first target location
        InvokeRepeating("SetTargetIA", 5, 2);
    }

    /// <summary>
    /// Timers and aiming run in FixedUpdate, so they tick with the physics step.
    /// </summary>
    private void FixedUpdate()
    {
        UpdateTimers();
        ApplyAction();
    }

    public override void ApplyAction()
    {
        if (setTarget && !targetHeroComponent.IsDead())
        {
            launchPoint.LookAt(setTarget.transform.position);

            _distance = setTarget.transform.position - transform.position;
            // The real distance, not the squared one, is compared with distanceToShoot.
            _targetDistance = _distance.magnitude;
        }

        if (_attackTime <= 0 && _targetDistance <= distanceToShoot && !targetHeroComponent.IsDead()) // SHOT
        {
            ApplyAttack();
            // With the default of 4, a tower shoots at most once every 4 seconds while the target
            // stays in range.
            _attackTime = TowerAttackTime;
        }
    }

    public override void ApplyAttack()
    {
        if (CanMakeSomething() && hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
        {
            // Towers always send attack number 1, with no combo cycle.
            hero.Observer().CallCmd_HeroAttack(1);
        }
    }

    public override bool ApplySkill(int id_skill_button)
    {
        // Reports success without sending any command.
        return true;
    }

    public override void CatchRuneInRange(float minDistance, float maxDistance)
    {

    }

    public override void FindRune()
    {

    }

    public override void GoforRune(GameObject rune)
    {

    }

    public override void OffenciveActions()
    {

    }

    public override void SetTargetIA()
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
        if (enemys != null)
        {
            System.Array.Clear(enemys, c, enemys.Length - c);
        }

        // set up the nearest target
        float _distance = Mathf.Infinity;

        // Squared to compare with sqrMagnitude: 10 becomes 100.
        _distancetoShot = distanceToShoot * distanceToShoot;

        if (enemys != null)
        {
            for (int i = 0; i < enemys.Length; i++)
            {
                if (enemys[i]) // can be destroyed
                {
                    diference = enemys[i].transform.position - transform.position;
                    float Distance = diference.sqrMagnitude;

                    if (Distance < _distance && Distance >= 0 && Distance <= _distancetoShot)
                    {
                        setTarget = enemys[i];
                        _distance = Distance;
                    }
                }
            }

            if (setTarget)
            {
                hero.Controller().target = setTarget;
                targetHeroComponent = setTarget.GetComponent<Hero>();
            }
        }
    }

    public override void UpdateActions()
    {
    }
}
