/*
 * Runs a networked spell or attack object: it moves it, ends it by lifetime or distance, spawns
 * follow-up copies and resolves hits on heroes. Stats arrive through SettingSpawn, which also
 * records the start position and spawns the object on the network. Every multi-shot copy and
 * on-explode prefab gets the same stats through that same call. Clients only move the object and
 * turn off its collider, so hit handling and destruction happen on the server. A hero hit is
 * routed by team, passes the target and evade checks, applies the hero's status damage, may show a
 * pop-up, and ends in ImpactEffect. ImpactEffect then destroys the object, spawns the explode
 * prefab, or places an effect on the hit object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;

public class Damage : NetSpawn
{
    /// <summary>
    /// Invoked from SettingSpawn with each newly configured instance, before it is spawned on the
    /// network and before its destructionDistance is assigned.
    /// </summary>
    public static Action<Damage> onInstance;


    [Header("Damage Behaviour")]
    [Tooltip("This is for normal attack behaviour.")]
    public bool isNormalAttack;
    [Tooltip("This type of attack dont destroy if impact, penetrate and destroy by time of life.")]
    public bool isPenetrate;
    [Tooltip("This type of damage is for skill that have damage per seconds all the time the character stay in the damage area.")]
    public bool isDPS;
    [Tooltip("This is the time betwen one tick and another for the DPS damage spell.")]
    public float dpsTime = 0.5f;
    [Tooltip("This type of attack create a new prefab when destroy(Ejem:Granade Type.)")]
    public bool damageOnExplode;
    [Tooltip("This is the new prefab for the damage on explode type, let it null if damageOnExplode is false.")]
    public GameObject damageOnExplodePrefab;
    [Tooltip("This type of attack create multiple prefabs when intance(Ejem:Multi shot.)")]
    [Header("MultiSpawn")]
    public bool multiSpawn;
    [Tooltip("This type of attack create multiple prefabs in multiple directions.")]
    public bool multiDirections;
    [Tooltip("This is the new prefab for the multiSpawn object, let it null if multiSpawn is false.")]
    public GameObject multiSpawnPrefab;
    [Tooltip("This is the spawn positions and directions to instantiate.")]
    public Transform[] spamnMultiTransform;
    [Tooltip("This is the time in seconds betwen spawn.")]
    public float fireRate = 0.1f;
    [Tooltip("This is the spawn number to instantiate.")]
    public int spawnNumber;
    [Tooltip("Random range to intantiate multi prefab from the center")]
    [Range(0, 0.2f)]
    public float variationRange = 0;
    [Tooltip("Random rotation to intantiate multi prefab from the center")]
    [Range(0, 0.2f)]
    public float variationRotation = 0;
    [Tooltip("If this is true, this spell is destroyer when the player is stuned or dead.")]
    [Space(15)]
    public bool casteableSpell;

    [Tooltip("This is the prefab for the popup damage.")]
    public Transform popUpPrefab;

    [Tooltip("if this is true the effect is instantiate in the impact object.")]
    [Space(10)]
    public bool instantiateInOther;
    [Tooltip("This is the prefab for the explotion.")]
    public GameObject explotionPrefab;

    [Header("Movement Behaviour")]
    [Tooltip("If the skill is launched forward you check this var")]
    public bool isLaunchAttack;
    [Tooltip("Si usa Fisica para el desplazamiento")]
    public bool usePhysics = true;
    [Tooltip("If isLaunchAttack=true this is the launch speed.")]
    public float currentSpeed;
    [Tooltip("If the spell is destroy by time.")]
    public bool destroyByTime = true;
    [Tooltip("This is the life time for the spell.")]
    public float destructionTime;
    /// <summary>
    /// Zero or below turns the distance check off. The check compares it with the squared distance
    /// from positionStart, so 25 ends the object at 5 units.
    /// </summary>
    [Tooltip("This is the life distance for the spell.")]
    public float destructionDistance = -1;
    public bool isHeal = false;
    public bool onlyAllied = false;

    //caster
    public uint netId_Killer;
    public short casterId = -1;
    public int casterTeam;

    public bool isPowerUP = false;
    public float powerUpTime;
    public bool inmunePhy = false;
    public TypeDamage typeDamage;

    [HideInInspector]
    public bool inmuneMag = false;

    public float physicDamage = 0;
    public float magicDamage = 0;
    public float phyDefence;
    public float magicDefence;
    public float hitPointRegen;
    public float hitPointRegenTicTime;

    [HideInInspector]
    public float energyRegen;
    [HideInInspector]
    public float energyRegenTicTime;
    [HideInInspector]
    public bool havePoison = false;
    [HideInInspector]
    public float poisonTime;
    [HideInInspector]
    public float poisonTimePerTic;
    [HideInInspector]
    public float stunTimer = 0f;
    public float movementVariation;
    public float movementVariationTime;

    /// <summary>
    /// One countdown for the whole DPS zone, shared by all colliders inside it rather than kept per
    /// hero.
    /// </summary>
    float time;
    float fireRateTemp;
    Transform impactObject;
    NetObserver observerTarget;
    bool attackOnlyTarget;
    /// <summary>
    /// Stays true until the first explosion effect is made, so the effect appears at most once per
    /// object.
    /// </summary>
    bool instantiate = true;
	Hero impactHero;
    Rigidbody rb;
    /// <summary>
    /// Physics time of the last step that reduced `time`. It starts at -1 so the first step always
    /// counts.
    /// </summary>
    float lastDpsStepTime = -1f;
    /// <summary>
    /// Captured in SettingSpawn. Instances that never pass through SettingSpawn keep the zero
    /// vector here.
    /// </summary>
    Vector3 positionStart;

    private void Awake()
    {
        if (popUpPrefab == null)
        {
            Debug.LogError("popUpPrefab component missing from this gameobject");
        }
        // May be null. Every rigidbody use below checks it first.
        rb = GetComponent<Rigidbody>();
    }

    public override void NetStartOnServer()
    {
        // Starts the DPS countdown full, so the first tick comes one whole dpsTime after contact.
        time = dpsTime;

		if (isLaunchAttack)
		{
			if (usePhysics)
			{
				PhysicsMove(currentSpeed);
			}
			else
			{
				if (rb)
				{
					// Freezing stops the rigidbody from moving or turning the object while
					// ManualMove sets the transform directly.
					rb.constraints = RigidbodyConstraints.FreezeAll;
				}
				StartCoroutine(ManualMove(currentSpeed));
			}
		}

		fireRateTemp = fireRate;
    }

    public override void NetStartOnClient()
    {
        // With the collider off on clients, trigger callbacks and the hits they apply run only on
        // the server.
        var col = GetComponent<Collider>();
        if (col)
        {
            col.enabled = false;
        }

		if (isLaunchAttack)
		{
			if (usePhysics)
			{
				PhysicsMove(currentSpeed);
			}
			else
			{
				if (guided)
				{
					// Finds the target by the net id that SettingSpawn stored. If no observer
					// matches, observerTarget stays null and the projectile flies straight.
					observerTarget = HeroContend.instance.AllObservers().Find(e => e.netId.Value == netIdObserverTarget);
				}

				if (rb)
				{
					rb.constraints = RigidbodyConstraints.FreezeAll;
				}
				StartCoroutine(ManualMove(currentSpeed));
			}
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (destructionDistance > 0)
        {
            DestroyGameObjectByDistance();
        }

        if (destroyByTime)
        {
            DestroyGameObjectByTime();
        }


        // Counts down on every instance each frame, but only the server acts on it.
        fireRate -= Time.deltaTime;

        if (isServer)
        {
            // With multiSpawn, multiDirections chooses a fan of copies over one jittered copy.
            // With multiDirections alone, the second branch still fires fans. For example,
            // fireRate 0.1 and spawnNumber 3 gives waves at about 0.1, 0.2 and 0.3 s.
            if (multiSpawn && spawnNumber > 0 && fireRate <= 0)
            {
                if (multiDirections)
                {
                    IntatiateMultiDirections();
                }
                else
                {
                    IntatiateMultiAttack();
                }
                spawnNumber--;
                fireRate = fireRateTemp;
            }
            else if (multiDirections && spawnNumber > 0 && fireRate <= 0)
            {
                IntatiateMultiDirections();
                spawnNumber--;
                Debug.Log("multidirectiosn");
                fireRate = fireRateTemp;
            }
        }
    }

    private void OnValidate()
    {
        // Only ManualMove steers toward a target, so a guided spell needs usePhysics unticked to
        // be steered at all.
        if (guided && usePhysics)
        {
            Debug.LogError("[" + name + "] Si usas (Guided) debes desmarcar (usePhysics)");
        }
    }

    public IEnumerator ManualMove(float speed)
    {
        // Runs until the object is destroyed, which stops its coroutines.
        while (true)
        {
            yield return new WaitForFixedUpdate();
            // For example, speed 10 with a 0.02 s fixed step moves the object 0.2 units per step
            // along its current facing.
            transform.position += transform.forward * speed * Time.fixedDeltaTime;

            // The turn is applied after the move, so a new heading takes effect on the next step.
            if (guided && observerTarget && !observerTarget.IsDead())
            {
                var endpoint = observerTarget.transform.position;
                endpoint.y += 0.8f;
                var dir = endpoint - transform.position;
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }
    }

    public void PhysicsMove(float speed)
    {
        if (rb)
        {
			// One VelocityChange push adds speed directly, whatever the mass. From then on the
			// rigidbody's own gravity and drag settings govern the flight.
			rb.AddForce(transform.forward * speed, ForceMode.VelocityChange);
        }
	}

	void IntatiateMultiAttack()
    {
        // A single random value is used on all three axes, so the offset lies along the diagonal.
        // For example, 0.1 places the copy at +(0.1, 0.1, 0.1).
        var variation = UnityEngine.Random.Range(-variationRange, variationRange);
		var newSpawn = Instantiate(multiSpawnPrefab, transform.position + new Vector3(variation, variation, variation), transform.rotation);

		var damage = newSpawn.GetComponent<Damage>();
		// SettingSpawn also spawns the copy on the network. destructionDistance is not passed, so
		// the copy keeps the -1 default and never ends by distance.
		damage.SettingSpawn(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, casterTeam, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag, observerTarget, attackOnlyTarget, typeDamage);
    }

    void IntatiateMultiDirections()
    {
        // One copy per transform in each wave. For example, 4 transforms and spawnNumber 3 make 12
        // copies in all.
        for (int i = 0; i < spamnMultiTransform.Length; i++)
        {
			var newSpawn = Instantiate(multiSpawnPrefab, spamnMultiTransform[i].position, spamnMultiTransform[i].rotation);

			var damage = newSpawn.GetComponent<Damage>();
			damage.SettingSpawn(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, casterTeam, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag, observerTarget, attackOnlyTarget, typeDamage);
        }
    }

    public void DestroySpell()
    {
        // Only spells marked casteableSpell end here. Any other spell ignores the request.
        if (casteableSpell)
        {
            Destroy();
        }
    }

    public void Destroy()
    {
        // Clients never destroy the object themselves.
        if (!isServer)
        {
            return;
        }

		Destroy(gameObject);
    }

    public void DestroyGameObjectByDistance()
    {
        // This is the squared distance, compared with destructionDistance as it stands.
        float _Distance = (positionStart - transform.position).sqrMagnitude;
        if (_Distance >= destructionDistance)
        {
            if (!isServer)
            {
                return;
            }
            MakeExplotionEffect();
            Destroy();
        }
    }

    public void DestroyGameObjectByTime()
    {
        // The lifetime runs down on clients as well, but only the server makes the explosion and
        // destroys the object.
        destructionTime -= Time.deltaTime;

        if (destructionTime <= 0)
        {
            if (!isServer)
            {
                return;
            }
            MakeExplotionEffect();
            Destroy();
        }
    }

    //to instantiate by network.

	public void SettingSpawn(bool isHeal, bool onlyAllied, short casterId, uint netId_Killer, bool isPowerUp, float phyAtk, float magAtk, int cTeam, float stunTime, float varMove, float movVarTime, bool poison, float pTime, float timePerTic, float phyDefence, float magicDefence, float hitPointRegen, float hitPointRegenTicTime, float energyRegen, float energyRegenTicTime, float powerUpTime, bool inmunePhy, bool inmuneMag, NetObserver targetAttack, bool attackOnlyTarget, TypeDamage typeDamage, float destructionDistance = -1f)
	{
		this.isHeal = isHeal;
		this.onlyAllied = onlyAllied;

		this.casterId = casterId;
		this.netId_Killer = netId_Killer;
		casterTeam = cTeam;

        observerTarget = targetAttack;
        // The net id lets clients look up the same target in NetStartOnClient.
        if (targetAttack)
            NetworknetIdObserverTarget = targetAttack.netId.Value;

        this.attackOnlyTarget = attackOnlyTarget;

		this.typeDamage = typeDamage;

		isPowerUP = isPowerUp;
		this.inmunePhy = inmunePhy;
		this.inmuneMag = inmuneMag;

		physicDamage = phyAtk;
		magicDamage = magAtk;
        stunTimer = stunTime;
        movementVariation = varMove;
        movementVariationTime = movVarTime;
        havePoison = poison;
        poisonTime = pTime;
        poisonTimePerTic = timePerTic;
        this.magicDefence = magicDefence;
        this.phyDefence = phyDefence;
        this.hitPointRegen = hitPointRegen;
        this.hitPointRegenTicTime = hitPointRegenTicTime;
        this.energyRegen = energyRegen;
        this.energyRegenTicTime = energyRegenTicTime;
        this.powerUpTime = powerUpTime;
        // Distance travel is measured from wherever the object sits when it is configured.
        positionStart = transform.position;
        if (onInstance != null)
            onInstance(this);
        this.destructionDistance = destructionDistance;
        // Spawning is the final step, after every field and the start position are set.
        NetworkServer.Spawn(gameObject);
    }

    //PARTICLE IMPACT.
    public void OnTriggerEnter(Collider other)
    {
        // DPS zones ignore entry; their damage comes from OnTriggerStay instead.
        if (!isDPS)
        {
            if (other.tag == "Player" || other.tag == "Enemy" || other.tag == "Crystal")
            {
				Hero hitHero = other.GetComponent<Hero>();
				// Colliders without a Hero, or with a dead one, fall through with no effect and do
				// not end the projectile.
				if (hitHero && !hitHero.IsDead())
				{
					impactObject = other.transform;
					impactHero = hitHero;
					short personTeam = impactHero.Observer().characterTeam;

					// Enemy branch. Ally-only spells never damage the other team.
					if (!onlyAllied && personTeam != casterTeam)
					{
						//attackOnlyTarget && que el ataque dependa del observer seleccionado(si esta muerto invalida el ataque)
						if(attackOnlyTarget && observerTarget && !observerTarget.IsDead() && observerTarget != impactHero.Observer())
						{
							// Returning keeps the projectile alive, so it can still reach its
							// chosen target.
							return;
						}

						// An evaded hit returns before ImpactEffect, so the projectile survives
						// it.
						if (impactHero.EvadeDamage(this))
						{
							return;
						}
						// Explode-type attacks apply no direct damage here. The prefab spawned in
						// ImpactEffect carries the stats instead.
						if (!damageOnExplode)
						{

							var pDamaje = impactHero._status.Damage(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag);

							//si no esta muerto el observer muestra la particula de daño
							if (physicDamage != 0 || magicDamage != 0)
							{
								// Power-up and poison hits show no pop-up. The enemy branch passes
								// 0 and the ally branch passes 1.
								if (!isPowerUP && !havePoison)
								{
									impactHero._pop_up.popUp((short)pDamaje, 0);
								}
							}

							Impacto(impactHero.Observer());
						}

						// Runs even when damageOnExplode skipped the direct damage, which is how
						// explode-type attacks trigger their prefab.
						ImpactEffect();
					}

					// This check and the enemy check above exclude each other by team, so at most
					// one branch applies per hit.
					if (personTeam == casterTeam)
					{
						// Same-team heroes are only affected by ally-only spells or power-ups.
						if (onlyAllied || isPowerUP)
						{
							if (impactHero.EvadeHeal(this))
							{
								return;
							}
							if (!damageOnExplode)
							{

								var pDamaje = impactHero._status.Damage(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag);

								//si no esta muerto el observer muestra la particula de daño
								if (physicDamage != 0 || magicDamage != 0)
								{
									if (!isPowerUP && !havePoison)
									{
										impactHero._pop_up.popUp((short)pDamaje, 1);
									}




								}

								Impacto(impactHero.Observer());
							}
							ImpactEffect();
						}
					}
				}
			}
			else if (other.tag != "Spell" && other.tag != "DamageZone" && other.tag != "Item")
            {
                ImpactEffect();
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (isDPS)
        {
            // One countdown serves the whole zone, and it is reduced once per physics step while
            // any collider is inside. The first qualifying hero after it runs out takes the tick
            // and resets it. If nobody qualifies, it stays expired and the next qualifying contact
            // ticks at once.
            if (lastDpsStepTime != Time.fixedTime)
            {
                lastDpsStepTime = Time.fixedTime;
                time -= Time.deltaTime;
            }
            // Once `time` has run out, the first qualifying hero in this or a later step takes the
            // tick.
            if (time <= 0)
            {
                if (other.tag == "Player" || other.tag == "Enemy" || other.tag == "Crystal")
                {
					Hero h = other.GetComponent<Hero>();
					// This checks the observer's death state, while OnTriggerEnter asks the hero
					// itself.
					if (h && !h.Observer().IsDead())
					{
                        short personTeam= h.Observer().characterTeam;

                        if (!onlyAllied && personTeam != casterTeam)
                        {
							//attackOnlyTarget && que el ataque dependa del observer seleccionado(si esta muerto invalida el ataque)
							if (attackOnlyTarget && observerTarget && !observerTarget.IsDead() && observerTarget != h.Observer())
							{
								// Returning leaves `time` expired, so the next qualifying collider
								// still gets the tick.
								return;
							}

							if (h.EvadeDamage(this))
							{
								return;
							}
							// Unlike OnTriggerEnter, the pop-up is always shown here, with no
							// check for zero damage, power-ups or poison.
							h._pop_up.popUp((short)h._status.Damage(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag), 0);
							ImpactEffect();
							// After the reset, `time` is above zero, so other heroes in the zone
							// during the same step wait for the next interval.
							time = dpsTime;
						}
						if (personTeam == casterTeam)
						{
							if (onlyAllied || isPowerUP)
							{
								if (h.EvadeHeal(this))
								{
									return;
								}
								h._pop_up.popUp((short)h._status.Damage(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag), 1);
								ImpactEffect();
								time = dpsTime;
							}
						}
					}
                }
            }
        }
    }

    public void ImpactEffect()
    {
        // A normal, non-penetrating attack ends at its first impact. Penetrating ones live on
        // until time or distance ends them.
        if (isNormalAttack && !isPenetrate)
        {
            MakeExplotionEffect();
            if (isServer)
            {
                Destroy();
            }
        }

        if (damageOnExplode)
        {
            if (damageOnExplodePrefab != null)
            {
                // The explode prefab spawns one unit ahead along the current facing and inherits
                // every stat through SettingSpawn.
                var newSpawn = Instantiate(damageOnExplodePrefab, transform.position + transform.forward, transform.rotation);

				var damage = newSpawn.GetComponent<Damage>();
				damage.SettingSpawn(isHeal, onlyAllied, casterId, netId_Killer, isPowerUP, physicDamage, magicDamage, casterTeam, stunTimer, movementVariation, movementVariationTime, havePoison, poisonTime, poisonTimePerTic, phyDefence, magicDefence, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, powerUpTime, inmunePhy, inmuneMag, observerTarget, attackOnlyTarget, typeDamage);
			}

            if (isServer)
            {
                Destroy();
            }
        }

        if (instantiateInOther)
        {
            InstantiateInOther();
            // Clearing the flag stops MakeExplotionEffect from placing a second effect later.
            instantiate = false;
        }
    }

    public void MakeExplotionEffect()
    {
        if (explotionPrefab && instantiate)
        {
            instantiate = false;
            // With instantiateInOther set but nothing hit yet, for example on a timeout, neither
            // branch spawns an effect.
            if (instantiateInOther && impactObject)
            {
                // The effect is parented to this object's parent, so it outlives this object.
                GameObject explotion = Instantiate(explotionPrefab, impactObject.position, impactObject.rotation, transform.parent);
                if (explotion.GetComponent<EffectFollowHero>())
                {
                    explotion.GetComponent<EffectFollowHero>().Networknet_id_hero = impactHero.Observer().netId.Value;
                }
                if (explotion.GetComponent<TimedObjectDestructor>())
                {
                    // The effect lasts as long as the power-up by copying powerUpTime into its
                    // timeout.
                    explotion.GetComponent<TimedObjectDestructor>().timeOut = powerUpTime;
                }
                NetworkServer.Spawn(explotion);
            }
            else if (!instantiateInOther)
            {
                // Uses the prefab's own rotation rather than the projectile's facing.
                GameObject explotion = Instantiate(explotionPrefab, transform.position, explotionPrefab.transform.rotation);
                NetworkServer.Spawn(explotion);
            }
        }
    }

    public void InstantiateInOther()
    {
        if (instantiateInOther && impactObject)
        {
            // Builds the same on-hero effect as MakeExplotionEffect, but without consulting the
            // instantiate flag.
            GameObject explotion = Instantiate(explotionPrefab, impactObject.position, impactObject.rotation, transform.parent);
            if (explotion.GetComponent<EffectFollowHero>())
            {
                explotion.GetComponent<EffectFollowHero>().Networknet_id_hero = impactHero.Observer().netId.Value;
            }
            if (explotion.GetComponent<TimedObjectDestructor>())
            {
                explotion.GetComponent<TimedObjectDestructor>().timeOut = powerUpTime;
            }
            NetworkServer.Spawn(explotion);
        }
    }

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = false;
		// Only the base class state is written; this class adds nothing to the stream.
		result |= base.OnSerialize(writer, forceAll);
		return result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
