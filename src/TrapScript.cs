/*
 * Spawns damage objects from a trap. With launch off, Start creates one damage object attached to
 * launchPoint, unless closeActivate is set. With launch on, FixedUpdate counts reactivateTime down
 * and launches a new damage object, with an optional effect, each time the count reaches zero.
 * Both paths copy the same damage, poison, stun and movement values into the Damage component
 * through SettingSpawn.
 */
using UnityEngine;

public class TrapScript : MonoBehaviour
{

    public GameObject damagePrefab;

    public Animation trapAnimation;

    public GameObject launchPrefabEffect;
    public GameObject launchPoint;
    public bool launch;
    public bool closeActivate;
    public bool destroyByTime;
    private GameObject newTrap;

    public bool isDps;
    public float dpsTime;

    public float reactivateTime;
    private float _reactivateTime;

    public float physicDamage;
    public float magicDamage;
    public bool havePoison;
    public float poisonTime;
    public float poisonTimePerTic;

    public float stunTimer;

    public float movementVariation;
    public float movementVariationTime;

    void Start()
    {
        // Runs before trapAnimation is fetched; StartDamage does nothing when launch is set.
        if (!closeActivate) { StartDamage(); }
        trapAnimation = GetComponent<Animation>();
        _reactivateTime = reactivateTime;
    }

    void StartDamage()
    {
        if (!launch)
        {
            // The parent is launchPoint's own transform, so this damage object follows the launch
            // point; LaunchAttack parents to the trap instead.
            newTrap = Instantiate(damagePrefab, launchPoint.transform.position, launchPoint.transform.rotation, launchPoint.transform.gameObject.transform);
            newTrap.GetComponent<Damage>().isDPS = isDps;
            newTrap.GetComponent<Damage>().dpsTime = dpsTime;
            newTrap.GetComponent<Damage>().destroyByTime = destroyByTime;
            newTrap.GetComponent<Damage>().SettingSpawn(false, false, 1000, 1000, false, physicDamage, magicDamage, 1000, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, 0, 0, 0, 0, 0, 0, 0, false, false, null, false, TypeDamage.Attack);
        }
    }

    void LaunchAttack()
    {
        if (launchPrefabEffect)
            Instantiate(launchPrefabEffect, launchPoint.transform.position, launchPrefabEffect.transform.rotation, launchPoint.transform);

        newTrap = Instantiate(damagePrefab, launchPoint.transform.position, launchPoint.transform.rotation, gameObject.transform);
        newTrap.GetComponent<Damage>().isDPS = isDps;
        newTrap.GetComponent<Damage>().dpsTime = dpsTime;
        newTrap.GetComponent<Damage>().destroyByTime = destroyByTime;
        newTrap.GetComponent<Damage>().isLaunchAttack = launch;
        newTrap.GetComponent<Damage>().SettingSpawn(false, false, 1000, 1000, false, physicDamage, magicDamage, 1000, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, 0, 0, 0, 0, 0, 0, 0, false, false, null, false, TypeDamage.Attack);

        _reactivateTime = reactivateTime;
    }

    void FixedUpdate()
    {
        // With launch off, the countdown stops just below zero. Example: reactivateTime 2 with a
        // fixed step of 0.02 s launches about every 100 steps, and a value of 0 or less launches
        // every step.
        if (_reactivateTime >= 0)
            _reactivateTime -= Time.fixedDeltaTime;

        if (_reactivateTime <= 0 && launch)
        {
            LaunchAttack();
            _reactivateTime = reactivateTime;
        }
    }
}
