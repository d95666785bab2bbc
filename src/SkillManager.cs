/*
 * Runs a hero's skills and normal attacks from button press to hit. StartSkill and StartAttack
 * copy the skill's or the stats' numbers into this component's fields, check energy, then start a
 * coroutine that marks the hero in action, plays the animation and waits the cast time.
 * InstatiateSkill or InstatiateAttack then spends the energy and spawns the effect. The spawned
 * object gets those fields through Damage.SettingSpawn, while skill types 3 and 7 apply them to
 * the caster's own status instead. TimeTMove then holds the hero for timeToMove before releasing
 * it, and Update counts the three cooldown slots down every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
public class SkillManager : CompHero {
	//EL HEROE ESTA SEGMENTADO: ARGUMENTOS EXTERNOS, /* GETS */ /* SETS - ATAQUE - HABILIDAD - BUCLES - COLDOWN */

	//ARGUMENTOS EXTERNOS
	public Hero hero;
	public Transform attackPoint;
	public GameObject heroAttacksArea;
	[HideInInspector]
	public Stats playerStats;
	[HideInInspector]
	public SkillDB skills;
	[Header ("Skill Info")]
	public string skillName = string.Empty;
	public int skillType;
	public float distanceToMakeEffectIntarget;
	public float totalSkillPhyAtk;
	public float totalSkillMagAtk;
	/// <summary>
	/// These two values are sent as the last SettingSpawn argument, the first with every spell and
	/// the second with every normal attack; this class never changes either one.
	/// </summary>
	public float spellDestructionDistance = -1; 
	public float attackDestructionDistance = -1; 
	public int skillEnergyCost;
	public float skillColdown;
	[Header ("Normal Attack")]
	public float totalPhyAttack;
	public float totalMagAttack;
	public int attackEnergyCost;
	/// <summary>
	/// Wait between the attack animation starting and the hit spawning, filled from
	/// normalAttackCastTime by AttackSettings.
	/// </summary>
	private float attackTime;
	[Tooltip("El ataque afecta solo al enemigo que tenga como target")]
	public bool attackOnlyTarget;
	[HideInInspector]
	public bool onlyAllied;
	[HideInInspector]
	public bool isHeal;
	[HideInInspector]
	public bool SkillPowerUp;
	[HideInInspector]
	public float SkillPowerUpTime; 
	[HideInInspector]
	public bool SkillInmunePhy;
	public bool SkillInmuneMag;
	[HideInInspector]
	public float SkillPhyAtk; 
	[HideInInspector]
	public float SkillMagAtk;
	[HideInInspector]
	public float SkillPhyDef; 
	[HideInInspector]
	public float SkillMagDef;
	[HideInInspector]
	public float SkillhitPointRegen; 
	[HideInInspector]
	public float SkillhitPointRegenTic;
	[HideInInspector]
	public float SkillEnergyRegen; 
	[HideInInspector]
	public float SkillEnergyRegenTicTime;
	[HideInInspector]
	public float skillCastTime;
	[HideInInspector]
	public float timeToMove;
	[HideInInspector]
	public float stunTimer;
	[HideInInspector]
	public float movementVariation;
	[HideInInspector]
	public float movementVariationTime;
	[HideInInspector]
	public float displaceStartTime;
	[HideInInspector]
	public float displaceVariation;
	[HideInInspector]
	public float displaceTime;
	[HideInInspector]
	public bool poison;
	[HideInInspector]
	public float poisonTime;
	[HideInInspector]
	public float poisonTimePerTic;
	[Header ("Coldown Skill slot")]
	public float[] coldownSlots = new float[3];
	public bool forward;
	/// <summary>
	/// Last spawned skill object. The shared SettingSpawn block at the end of InstatiateSkill reads
	/// it for types 0, 1, 2 and 6.
	/// </summary>
	public GameObject newSkill;
	//PETICIONES EXTERNAS
	public override Hero Hero ()
	{
		return hero;
	}

	// Use this for initialization
	void Start () {
		if (!attackPoint) {
			Debug.LogError ("Attack Point transform missing, set it for reference to launch attack");
		}
		// Seeding the slots from the observer's values keeps cooldowns that are already running
		// there, instead of starting from the array's zeros.
		playerStats = gameObject.GetComponent <Stats> ();
		skills = hero.observer.Skills ();
		coldownSlots [0] = hero.Observer ().coldownSlots_0;
		coldownSlots [1] = hero.Observer ().coldownSlots_1;
		coldownSlots [2] = hero.Observer ().coldownSlots_2;
		// Heroes need a HeroController and enemies an EnemyBehaviour. A missing one is only
		// logged, not added.
		if (!playerStats.isEnemy) {
			if (GetComponent<HeroController> () == null) {
				Debug.LogError ("Check if this is an enemy, if not, check if you have added the HeroControler script.");
			}
		} else {
			if (GetComponent<EnemyBehaviour> () == null) {
				Debug.LogError ("Check if this is an enemy, if it is, check if you have added the EnemyBehaviour script.");
			}
		}
	}
	//BUCLES
	void Update () {
		UpdateColdown ();
	}
	//SKILL
	public void StartSkill(int skillID, short idButtom){
		// Settings load before the energy check because skillEnergyCost comes from them, so the
		// fields hold this skill even when nothing starts. Example: energy 30 against a cost of 40
		// starts no cast.
		SkillSettins (skillID);
		if(hero.GetEnergy () >= skillEnergyCost){
			StartCoroutine (LauncSkill (skillID, idButtom));
		}
	}

	public void  StartAttack(short attackId){
		// The cost and timings come from the freshly updated stats, so AttackSettings must run
		// before the energy check.
		AttackSettings ();
		if(hero.GetEnergy () >= attackEnergyCost){
			StartCoroutine (LaunchAttack (attackId));
		}
	}

	public void InstatiateSkill(int skillID, short idButtom){
		
		// Energy checked in StartSkill is only spent here, after the cast wait. Every field read
		// below must still hold this skill's values, because a SkillSettins or AttackSettings call
		// during the wait replaces them.
		hero.SetEnergy( hero.GetEnergy () - skillEnergyCost );

		// Types 0, 1, 2 and 6 only create newSkill and fall through to the shared SettingSpawn
		// block after the switch. Types 3, 4, 5 and 7 do all their own work and return.
		switch (skillType) {
		case 0: //PARA TODAS LAS SKILLS DE TIPO HADOUKEN
			newSkill = Instantiate (skills.Skill (skillID).skillPrefab, attackPoint.transform.position, transform.rotation);
			break; 
		case 1: //PARA TODAS LAS SKILLS DE TIPO FRONTALES, COMO HOJA
			// Parenting the effect to the hero makes it follow the hero's transform.
			newSkill = Instantiate (skills.Skill (skillID).skillPrefab, transform.position, transform.rotation, gameObject.transform);
			break;
		case 2: //PARA TODAS LAS SKILLS DE TIPO AREA A LO LEJOS CON TARGET.
			if(GetComponent<HeroController>().target){
				float distance = Vector3.Distance(transform.position, GetComponent<HeroController>().target.transform.position);
				// Example: with distanceToMakeEffectIntarget at 5, a target 3 away gets the effect
				// on itself, while a target 8 away gets it 5 units in front of the hero.
				if (distance <= distanceToMakeEffectIntarget) {
					newSkill = Instantiate (skills.Skill (skillID).skillPrefab, GetComponent<HeroController>().target.transform.position, transform.rotation);
				} else {
					newSkill = Instantiate (skills.Skill (skillID).skillPrefab, (transform.position + transform.forward * (distanceToMakeEffectIntarget)), transform.rotation);
				}
			} else {
				newSkill = Instantiate (skills.Skill (skillID).skillPrefab, (transform.position + transform.forward * (distanceToMakeEffectIntarget)), transform.rotation);
			}
			break;
		case 3://SKILL DE STUN
			// This object is spawned on the network, and the skill's numbers go straight into the
			// caster's own status through _status.Damage.
			GameObject instancia_skill = Instantiate (skills.Skill (skillID).skillPrefab, transform.position, transform.rotation, gameObject.transform);
			// EffectFollowHero, when present, is given the caster's network id.
			if (instancia_skill.GetComponent<EffectFollowHero> () != null) {
				instancia_skill.GetComponent<EffectFollowHero> ().Networknet_id_hero = Hero().Observer().netId.Value;
			}
			NetworkServer.Spawn (instancia_skill);
			hero._status.Damage (
				isHeal, 
				onlyAllied, 
				hero.Observer().ds.index_hero,
				hero.Observer().netId.Value,
				SkillPowerUp,
				totalSkillPhyAtk,
				totalSkillMagAtk,
				stunTimer,
				movementVariation,
				movementVariationTime,
				poison,
				poisonTime,
				poisonTimePerTic,
				SkillPhyDef, 
				SkillMagDef,
				SkillhitPointRegen, 
				SkillhitPointRegenTic,
				SkillEnergyRegen, 
				SkillEnergyRegenTicTime,
				SkillPowerUpTime,
				SkillInmunePhy,
				SkillInmuneMag
			);
			StartCoroutine (TimeTMove (timeToMove));
			// Returning skips the shared SettingSpawn block below.
			return; 
		case 4: //SKILL SWIP//DISPLACE PARA INSTANCIAR LOS COMPONENTE DE CADA SKILL
			// Without a prefab only the movement delay runs; the displacement itself already
			// started in LauncSkill.
			if (skills.Skill (skillID).skillPrefab) {
				newSkill = Instantiate (skills.Skill (skillID).skillPrefab, attackPoint.transform.position, transform.rotation,gameObject.transform);
				NetObserver auxnet = null;
				// Only a living target that has an observer is passed on; otherwise SettingSpawn
				// gets null.
				if(hero.Controller ().target){
					Hero heroTarget = hero.Controller ().target.GetComponent <Hero>();
					if (heroTarget && heroTarget.observer && !heroTarget.IsDead ()) {
						auxnet = heroTarget.Observer ();
					}
				}
				newSkill.GetComponent<Damage>().SettingSpawn(
					isHeal, 
					onlyAllied, 
					hero.Observer().ds.index_hero,
					hero.Observer().netId.Value,
					SkillPowerUp,
					totalSkillPhyAtk,
					totalSkillMagAtk,
					hero.Observer().characterTeam,
					stunTimer,
					movementVariation,
					movementVariationTime,
					poison,
					poisonTime,
					poisonTimePerTic,
					SkillPhyDef, 
					SkillMagDef,
					SkillhitPointRegen, 
					SkillhitPointRegenTic,
					SkillEnergyRegen, 
					SkillEnergyRegenTicTime,
					SkillPowerUpTime,
					SkillInmunePhy,
					SkillInmuneMag,
					auxnet,
					attackOnlyTarget,
					TypeDamage.Spell,
					spellDestructionDistance
				);
			}
			StartCoroutine (TimeTMove (timeToMove));
			return; 
		case 5: //SKILL INCREMENT
			GameObject instancia = Instantiate (skills.Skill (skillID).skillPrefab, transform.position, transform.rotation, gameObject.transform);
			NetworkServer.Spawn( instancia);
			// All cooldown slots are cleared and only this button's slot restarts; see
			// ResetColdown.
			ResetColdown (idButtom);
			StartCoroutine (TimeTMove (timeToMove));
			return;
		case 6: //PARA TODAS LAS SKILLS DE TIPO FRONTALES CON DESPLAZAMIENTO, COMO BOLA DE HIELO
			newSkill = Instantiate (skills.Skill (skillID).skillPrefab, attackPoint.transform.position, transform.rotation,gameObject.transform);
			break;
		case 7: //PARA TODAS LAS SKILLS DE TIPO AOE bons
			Debug.Log("Case7");
			GameObject instancia7 = Instantiate (skills.Skill (skillID).skillPrefab, transform.position,transform.rotation, gameObject.transform);
			if(instancia7.GetComponent<EffectFollowHero> () != null ){
				instancia7.GetComponent<EffectFollowHero> ().Networknet_id_hero =  Hero().Observer().netId.Value;
			}
			NetworkServer.Spawn( instancia7);
			hero._status.Damage (
				isHeal, 
				onlyAllied, 
				hero.Observer().ds.index_hero,
				hero.Observer().netId.Value,
				SkillPowerUp,
				totalSkillPhyAtk,
				totalSkillMagAtk,
				stunTimer,
				movementVariation,
				movementVariationTime,
				poison,
				poisonTime,
				poisonTimePerTic,
				SkillPhyDef, 
				SkillMagDef,
				SkillhitPointRegen, 
				SkillhitPointRegenTic,
				SkillEnergyRegen, 
				SkillEnergyRegenTicTime,
				SkillPowerUpTime,
				SkillInmunePhy,
				SkillInmuneMag
			);
			StartCoroutine (TimeTMove (timeToMove));		
			return; 
				
		default:
			break; 
		}
		// This is the same target lookup as type 4, used for the types that fall through.
		NetObserver auxnet2 = null;
		if(hero.Controller ().target){
			Hero heroTarget = hero.Controller ().target.GetComponent <Hero>();
			if (heroTarget && heroTarget.observer && !heroTarget.IsDead ()) {
				auxnet2 = heroTarget.Observer ();
			}
		}
		newSkill.GetComponent<Damage>().SettingSpawn(
			isHeal, 
			onlyAllied, 
			hero.Observer().ds.index_hero,
			hero.Observer().netId.Value,
			SkillPowerUp,
			totalSkillPhyAtk,
			totalSkillMagAtk,
			hero.Observer().characterTeam,
			stunTimer,
			movementVariation,
			movementVariationTime,
			poison,
			poisonTime,
			poisonTimePerTic,
			SkillPhyDef, 
			SkillMagDef,
			SkillhitPointRegen, 
			SkillhitPointRegenTic,
			SkillEnergyRegen, 
			SkillEnergyRegenTicTime,
			SkillPowerUpTime,
			SkillInmunePhy,
			SkillInmuneMag,
			auxnet2,
			attackOnlyTarget,
			TypeDamage.Spell,
			spellDestructionDistance
		);
		StartCoroutine (TimeTMove(timeToMove));
	}
	//ATTACK
	public void InstatiateAttack(){
		
		// Energy is spent here, after attackTime has passed. The attack area has no parent, so it
		// stays where attackPoint was when it spawned.
		hero.SetEnergy( hero.GetEnergy () - attackEnergyCost );
		GameObject instancia = Instantiate (heroAttacksArea, attackPoint.transform.position, attackPoint.transform.rotation);
		NetObserver auxnet = null;
		if(hero.Controller ().target){
			Hero heroTarget = hero.Controller ().target.GetComponent <Hero>();
			if (heroTarget && heroTarget.observer && !heroTarget.IsDead ()) {
				auxnet = heroTarget.Observer ();
			}
		}
		// A normal attack carries only its physical and magical totals. Every status argument is
		// zero or false, and the type is TypeDamage.Attack.
		instancia.GetComponent<Damage>().SettingSpawn(
			false, 
			false, 
			hero.Observer().ds.index_hero,
			hero.Observer().netId.Value,
			false,
			totalPhyAttack,
			totalMagAttack,
			hero.Observer().characterTeam,
			0,
			0,
			0,
			false,
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			false,
			false,
			auxnet,
			attackOnlyTarget,
			TypeDamage.Attack,
			attackDestructionDistance
		);
		StartCoroutine (TimeTMove(timeToMove));
	}
	//ACTUALIZAR PARAMETROS DE SKILL
	public void SkillSettins(int skillID){
		// Stats are refreshed before the mod and add values below are read. The totals are zeroed
		// first, so a skill value of zero leaves its total at zero instead of the previous
		// skill's.
		playerStats.UpdateStats ();
		totalSkillMagAtk = 0;
		totalSkillPhyAtk = 0;

		skillName = skills.Skill(skillID).skillName;
		skillType = skills.Skill (skillID).skillType;
		distanceToMakeEffectIntarget = skills.Skill (skillID).distanceToMakeEffectIntarget;
		isHeal = skills.Skill(skillID).skillIsHeal;
		onlyAllied = skills.Skill(skillID).skillOnlyAllied;
		SkillPowerUp = skills.Skill(skillID).skillPowerUP;
		SkillPowerUpTime = skills.Skill (skillID).powerUpTime;
		SkillInmunePhy = skills.Skill (skillID).inmunePhy;
		SkillInmuneMag = skills.Skill (skillID).inmuneMag;
		SkillPhyAtk = skills.Skill(skillID).skillPhyAtk;
		SkillMagAtk = skills.Skill(skillID).skillMagAtk;
		SkillPhyDef = skills.Skill(skillID).skillPhyDef;
		SkillMagDef = skills.Skill(skillID).skillMagDef;
		SkillhitPointRegen = skills.Skill(skillID).hitPointRegen;
		SkillhitPointRegenTic = skills.Skill(skillID).hitPointRegenTic;
		SkillEnergyRegen = skills.Skill(skillID).EnergyRegen;
		SkillEnergyRegenTicTime = skills.Skill(skillID).EnergyRegenTicTime;
		skillEnergyCost = skills.Skill(skillID).energyCost;
		skillCastTime = skills.Skill(skillID).castTime;
		timeToMove = skills.Skill(skillID).timeToMove;
		skillColdown = skills.Skill (skillID).coldown;
		stunTimer = skills.Skill (skillID).stunTime;
		movementVariation = skills.Skill (skillID).movementVariation;
		movementVariationTime = skills.Skill (skillID).movementVariationTime;
		poison = skills.Skill (skillID).poison;
		poisonTime = skills.Skill (skillID).poisonTicNumber;
		poisonTimePerTic= skills.Skill (skillID).poisonTimePerTic;
		forward = skills.Skill (skillID).forward;
		displaceStartTime = skills.Skill (skillID).displaceStartTime;
		displaceTime = skills.Skill (skillID).displaceTime;
		displaceVariation = skills.Skill (skillID).displaceVariation;

		// Defences are rewritten in place. This does not compound, because they are reloaded from
		// the skill above on every call. Example with power-up: SkillPhyAtk 50, modPhyAtk 80 and
		// addPhyAtk 10 give 50/100*80+10 = 50.
		if (SkillPowerUp) {
			if (SkillPhyAtk != 0) {
				totalSkillPhyAtk = (SkillPhyAtk / 100) * (playerStats.modPhyAtk) + (playerStats.addPhyAtk);
			}
			if (SkillMagAtk != 0) {
				totalSkillMagAtk = (SkillMagAtk / 100) * (playerStats.modMagAtk) + (playerStats.addMagAtk);
			} 
			if (SkillPhyDef != 0) {
				SkillPhyDef = (SkillPhyDef / 100) * (playerStats.modPhyDef) + (playerStats.addPhyDef);
			}
			if (SkillMagDef != 0) {
				SkillMagDef = (SkillMagDef / 100) * (playerStats.modMagDef) + (playerStats.addMagDef);
			}
		} else {
			// Without power-up, modPhyAtk itself is added and the defences stay as loaded.
			// Example: SkillPhyAtk 50 and modPhyAtk 80 give 40 + 80 = 120.
			if (SkillPhyAtk != 0) {
				totalSkillPhyAtk = (SkillPhyAtk / 100) * (playerStats.modPhyAtk) + (playerStats.modPhyAtk);
			}
			if (SkillMagAtk != 0) {
				totalSkillMagAtk = (SkillMagAtk / 100) * (playerStats.modMagAtk) + (playerStats.modMagAtk);
			}
		}
	}

	public void AttackSettings(){
		playerStats.UpdateStats ();
		// attackTime is the wait before the hit spawns, and timeToMove is how long TimeTMove keeps
		// the hero in action afterwards.
		attackEnergyCost = playerStats.normalAttackEnergyCost;
		totalPhyAttack = playerStats.modPhyAtk;
		totalMagAttack = playerStats.modMagAtk;
		attackTime = playerStats.normalAttackCastTime;
		timeToMove = playerStats.normalAttackTime;
	}

	//Coldowns
	public void UpdateColdown(){
		for (int i = 0; i < coldownSlots.Length; i++) {
			// Only running slots are touched. Example: 0.01 left and a deltaTime of 0.016 give
			// -0.006, which is clamped to 0, so the hero is told 0 once and the slot then stays
			// idle.
			if (coldownSlots [i] > 0) {
				coldownSlots [i] -= Time.deltaTime;
				if (coldownSlots [i] < 0) {
					coldownSlots [i] = 0;
				}
				// The cast to short drops the fraction, so 2.9 seconds is reported as 2.
				hero.setColdown (i, (short)coldownSlots [i]);
			}
		}
	}

	public void ResetColdown(int idButtom){
		// Every slot, local and synced, is cleared first, and then only the pressed button gets
		// the full skillColdown. UpdateColdown passes that value to hero.setColdown from the next
		// frame on. An idButtom outside 0 to 2 throws after the clearing.
		coldownSlots [0] = 0;
		coldownSlots [1] = 0;
		coldownSlots [2] = 0;
		hero.Observer ().NetworkcoldownSlots_0 = 0;
		hero.Observer ().NetworkcoldownSlots_1 = 0;
		hero.Observer ().NetworkcoldownSlots_2 = 0;
		coldownSlots [idButtom] = skillColdown;
	}

	IEnumerator LauncSkill(int skillID, short idButtom){
		// Targeting and in-action stay set until TimeTMove clears them. Type 7 keeps whatever
		// animation is playing.
		hero.Controller ().targeting = true;
		hero.set_InAction(true);
		if(skillType != 7){
			hero.Controller().setAnimation_Running(false);
			hero.Controller ().setAnimation_Spell ((short)skillID);
		}
		if (skillType == 4) {
			// For type 4, the caster's own status gets displaceVariation for displaceTime in the
			// movement variation arguments, with no damage or stun, before the displacement
			// starts.
			hero._status.Damage (isHeal, onlyAllied, hero.Observer().ds.index_hero, hero.Observer().netId.Value, false, 0, 0, 0,displaceVariation,
				displaceTime, false, 0,0, 0, 0, 0, 0, 0, 0, 0, SkillInmunePhy, SkillInmuneMag);
			hero.Controller ()._tempModMovNumber--;
			hero.Controller ().ApplyDisplace (displaceStartTime, displaceTime, forward);
		}
		if (skillType == 6) {
			hero.Controller ().ApplyDisplace (displaceStartTime, displaceTime, forward);
		}
		// Types 4 and 6 start moving at once, but the effect only spawns after this wait.
		yield return new WaitForSeconds (skillCastTime);
		InstatiateSkill (skillID, idButtom);
	}
	//ATTACK
	IEnumerator LaunchAttack(short attackId){ 
		hero.Controller ().targeting = true;
		hero.set_InAction(true);
		hero.Controller().setAnimation_Running(false);
		hero.Controller ().setAnimation_Attack (attackId);
		// The hit lands after attackTime, as loaded by AttackSettings in StartAttack.
		yield return new WaitForSeconds (attackTime);
		InstatiateAttack ();
	}

	public IEnumerator TimeTMove(float moveTime){
		// Targeting is released at once, but in-action lasts moveTime, after which 1000 is written
		// to the animator's SkillID parameter.
		hero.Controller ().targeting = false;
		yield return new WaitForSeconds (moveTime);
		hero._animator.anim.SetInteger ("SkillID",1000);
		hero.set_InAction(false);
	}


}
