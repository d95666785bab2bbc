/*
 * Enemy hero AI built on a NavMeshAgent and a SkillManager. Each frame it counts down the attack
 * and skill timers, measures the distance to the target, and picks a destination in
 * UpdateMovement: a life item when health is low, the target itself, or a short sidestep or
 * retreat run by MoveToPisition. MakeAction runs only on frames where the enemy has not moved. It
 * fires skills chosen by distance and the target's stun state, then a basic attack within stopping
 * distance. Stun, death or an action in progress stop the agent, and stun or death also cancel
 * running skills.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public partial class EnemyBehaviour : MonoBehaviour {
	[Header("Movement Component")]
	public Animator enemyAnimator;

	[Header("Skill to use for this npc")]
	public int skill_1 = 1;
	public int skill_2 = 1;
	public int skill_3 = 1;

	[Header("Hero type")]
	public bool isRange;

	[Header("Movement Variables")]
	public float runSpeed = 10.00f;
	public float rotationSpeed = 40.00f;

	[Header("Enemy Target")]
	public string targetName = "Player";
	/// <summary>
	/// Refreshed only while the enemy is free to act, so during an action or stun the skill range
	/// checks read the last measured value.
	/// </summary>
	public float distancePlayer = 100;
	public float stoppingDistance = 1;

	public bool canMove = true;

	/// <summary>
	/// Countdown in seconds where 0 means ready; each use resets it to the value it had at Start.
	/// </summary>
	public float attackTime;
	public float skillTime;

	public GameObject target;
	public bool targeting = false;
	public bool inAction = false;

	/// <summary>
	/// Copies of attackTime and skillTime taken in Start, used as the reload length for each use.
	/// </summary>
	private float attackTimeTemp;
	private float skillTimeTemp;

	private float originalRunSpeed;

	/// <summary>
	/// Set by low health with a life item in the scene, or by standing in a hostile damage zone;
	/// MoveToPisition clears it.
	/// </summary>
	public bool takePosition = false;
	/// <summary>
	/// Stops a second MoveToPisition from starting while one is running.
	/// </summary>
	private bool takingPosition = false;
	private bool getAway = false;

	private Quaternion targetRotation;
	private Vector3 lastPosition, currentPosition, targetPoint;
	private SkillManager skillManager;
	private Stats enemyStats;
	private NavMeshAgent enemyNavMesh;


	void Awake() {
		enemyStats = GetComponent<Stats>();
		if(!enemyStats)
			Debug.LogError("set hero stats script");
        skillManager = GetComponent<SkillManager>();
        if (!skillManager)
        	Debug.LogError("_skillManager component missing from this gameobject");
		enemyNavMesh = GetComponent<NavMeshAgent>();
        if (!enemyNavMesh)
        	Debug.LogError("NavMesh component missing from this gameobject");
    }

	void Start() {
		// The agent runs at half of runSpeed, and the same half is stored as the speed
		// ModifyMovement restores.
		enemyNavMesh.speed = (runSpeed / 2);
		originalRunSpeed = runSpeed / 2;
		if(!target)
			// set target Player by default
			target = GameObject.FindWithTag("Player");

		lastPosition = transform.position;

		attackTimeTemp = attackTime;
		skillTimeTemp = skillTime;

		NavigationExtension.stoppingDistance(enemyNavMesh, stoppingDistance);
	}
	void Update() {
		UpdateTimers ();

		// Without a live target, or once this enemy is dead, the Player tag is looked up again
		// every frame.
		if (target && !enemyStats.Hero ().IsDead()) {
			if (!inAction && !enemyStats.Hero().IsStuned() && !enemyStats.Hero().IsDead()) {
				distancePlayer = Vector3.Distance(transform.position, target.transform.position);
			}

			if (targeting) {
				FaceTarget ();
			}

			UpdateMovement();
		} else {
			target = GameObject.FindWithTag("Player");
		}

		// Stun, death or an action in progress halt the agent; stun or death also stop skill
		// coroutines, clear both flags and destroy the current spell.
		if (inAction || enemyStats.Hero().IsStuned () || enemyStats.Hero().IsDead()) {
			NavigationExtension.isStopped(enemyNavMesh, true);
			if (enemyStats.Hero().IsStuned() || enemyStats.Hero().IsDead()) {
				GetComponent<SkillManager>().StopAllCoroutines();
				GetComponent<EnemyBehaviour>().inAction = false;
				GetComponent<EnemyBehaviour>().targeting = false;
                if (skillManager.newSkill != null)
				    skillManager.newSkill.GetComponent<Damage>().DestroySpell();
			}
		} else {
			NavigationExtension.isStopped(enemyNavMesh, false);
		}
	}
	void FixedUpdate() {
	}

	void UpdateMovement () {
		if (target && !inAction && !enemyStats.Hero().IsStuned() && !enemyStats.Hero().IsDead()) {
			if (!targeting) {
				if (enemyStats.Hero ().GetPoint () < 100 && GameObject.FindWithTag ("Item") && GameObject.FindWithTag ("Item").name == "LifeItem") {
					takePosition = true;
					enemyNavMesh.destination = GameObject.FindWithTag ("Item").transform.position;
				} else if (canMove && !takePosition && !getAway) {
					enemyNavMesh.destination = target.transform.position;
				} else if (takePosition && !takingPosition) {
					AvoidAreaDamage ();
				} else if (getAway && !takingPosition) {
					GetAway ();
				}
			} else {
				// While targeting, the destination is its own position, so the agent holds still
				// while FaceTarget turns it.
				enemyNavMesh.destination = transform.position;
			}

			currentPosition = transform.position;
			// Exact equality means the enemy did not move since last frame; only then are actions
			// tried, so a moving enemy never attacks.
			if (currentPosition == lastPosition) {
				if (!inAction && !enemyStats.Hero ().IsStuned () && !enemyStats.Hero ().IsDead () && !takePosition) {
					MakeAction ();
				}
				enemyAnimator.SetBool ("Running", false);
			} else
				enemyAnimator.SetBool ("Running", true);

			lastPosition = transform.position;

		} else {
			enemyAnimator.SetBool ("Running", false);
		}
	}

	public void FaceTarget () {
		if (target != null) {
			targetPoint = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z) - transform.position;
			targetRotation = Quaternion.LookRotation(targetPoint, Vector3.up);
			// At rotationSpeed 40 and 60 fps the factor is about 0.67, so the turn nearly
			// completes in two frames; Slerp clamps factors above 1.
			transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
		}
	}

	void MakeAction () {
		if (isRange) {
			RangeHeroBehaviour ();
		} else {
			MeleeHeroBehaviour ();
		}
		// With the default stoppingDistance of 1, the enemy attacks at 1.3 units or closer.
		if (distancePlayer <= (stoppingDistance + 0.3)) {
			Attack ();
		}
	}

	void RangeHeroBehaviour () {
		// A ranged hero starts a retreat when the target is within 4 units and at least 0.5 s of
		// attack cooldown remains.
		if (attackTime >= 0.5f && !inAction && distancePlayer <= 4) {
			getAway = true;
		}

		// Each firing resets the shared skillTime, so when that reset is above zero the later
		// checks in this call fail and earlier checks take priority.
		if (distancePlayer <= 8 && distancePlayer >= 1 && target.GetComponent<Stats> ().Hero ().IsStuned () && skillManager.coldownSlots [2] <= 0 && skillTime == 0) {
			skillManager.StartSkill (skill_3,0);
			skillManager.coldownSlots [2] = skillManager.skillColdown;
			skillTime = skillTimeTemp;
		}
		if (distancePlayer <= 1.5f && !target.GetComponent<Stats> ().Hero ().IsStuned () && skillManager.coldownSlots [0] <= 0 && skillTime == 0) {
			skillManager.StartSkill (skill_1,0);
			skillManager.coldownSlots [0] = skillManager.skillColdown;
			skillTime = skillTimeTemp;
		}
		if (distancePlayer <= 8 && distancePlayer >= 3 && skillManager.coldownSlots [1] <= 0 && skillTime == 0) {
			skillManager.StartSkill (skill_2,0);
			skillManager.coldownSlots [1] = skillManager.skillColdown;
			skillTime = skillTimeTemp;
		}
	}

	void MeleeHeroBehaviour () {
		// Melee order: skill_2 from 3 to 8 units, skill_3 within 2 units on a stunned target,
		// skill_1 within 1.5 units on a target that is not stunned.
		if (distancePlayer <= 8 && distancePlayer >= 3 && skillManager.coldownSlots [1] <= 0 && skillTime == 0) {
			skillManager.StartSkill (skill_2,0);
			skillManager.coldownSlots [1] = skillManager.skillColdown;
			skillTime = skillTimeTemp;
		}
		if (distancePlayer <= 2 && target.GetComponent<Stats> ().Hero ().IsStuned () && skillManager.coldownSlots [2] <= 0 && skillTime == 0) {
			skillManager.StartSkill (skill_3,0);
			skillManager.coldownSlots [2] = skillManager.skillColdown;
			skillTime = skillTimeTemp;
		}
		if (distancePlayer <= 1.5f && skillManager.coldownSlots [0] <= 0 && !target.GetComponent<Stats> ().Hero ().IsStuned () && skillTime == 0) {
			skillManager.StartSkill (skill_1,0);
			skillManager.coldownSlots [0] = skillManager.skillColdown;
			skillTime = skillTimeTemp;
		}
	}

	void Attack () {
		if (attackTime == 0 && !inAction) {
			skillManager.StartAttack (1);
			attackTime = attackTimeTemp;
		}
	}

	void UpdateTimers () {
		// Both timers clamp at 0 because callers test for exactly 0; 0.01 left minus a 0.016 frame
		// gives -0.006, which becomes 0.
		if (attackTime > 0) {
			attackTime -= Time.deltaTime;
		}
		if (attackTime < 0) {
			attackTime = 0;
		}

		if (skillTime > 0) {
			skillTime -= Time.deltaTime;
		}
		if (skillTime < 0) {
			skillTime = 0;
		}
	}

	void AvoidAreaDamage () {
		// The sidestep point is one unit left or right and one forward in local space, doubled in
		// MoveToPisition to (±2, 0, 2).
		int[] valRand = {1,-1};
		StartCoroutine (MoveToPisition (0.5f, new Vector3 (valRand[Random.Range(0, valRand.Length)], 0 , 1)));
	}

	void GetAway () {
		// A z of -1, scaled by 3 here and by 2 in MoveToPisition, puts the point 6 units behind in
		// local space.
		StartCoroutine(MoveToPisition (0.9f, new Vector3 (Random.Range(0.5f, -0.5f), 0 , -1) * 3));
	}

	void OnTriggerStay (Collider other) {
		// Standing in a damage zone cast by another team triggers a sidestep on the next movement
		// update.
		if (other.tag == "DamageZone" && other.GetComponent<Damage> ().casterTeam != enemyStats.hero.Observer().characterTeam) {
			takePosition = true;
		}
	}

	public IEnumerator ModifyMovement (float modMovement, float effectMovTime) {
		// The change is halved like runSpeed; if the speed drops to 0 or below, chasing stops
		// until the effect ends and the base half speed returns.
		enemyNavMesh.speed += modMovement / 2;
		if (enemyNavMesh.speed <= 0)
			canMove = false;
		yield return new WaitForSeconds (effectMovTime);
		enemyNavMesh.speed = originalRunSpeed;
		canMove = true;
	}

	IEnumerator MoveToPisition (float runningTime, Vector3 direction) {
		takingPosition = true;
		// Stopping distance 0 lets the agent reach the exact point; the normal value returns when
		// the run time is up, whether or not the point was reached.
		NavigationExtension.stoppingDistance (enemyNavMesh, 0);
		enemyNavMesh.destination = transform.TransformPoint (direction * 2);
		yield return new WaitForSeconds (runningTime);
		NavigationExtension.stoppingDistance (enemyNavMesh, stoppingDistance);
		takePosition = false;
		getAway = false;
		takingPosition = false;
	}
}
