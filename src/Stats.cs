/*
 * Keeps a hero's server-side combat state: it regenerates hit points and energy on tick timers,
 * resolves incoming damage, heals and power-ups, and tracks poison, stun, immunity and experience.
 * Each method returns early unless NetworkServer is active, and Start disables the component on
 * clients. UpdateStats folds base hero stats, equipped item stats and the temporary add* power-up
 * bonuses into the mod* values that Damage reads as defense. Power-ups, immunity and regen boosts
 * run as coroutines that apply a change and undo it after their duration. Death notifies clients
 * through the hero's observer RPC and disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;

[RequireComponent(typeof(SkillManager))]
[RequireComponent(typeof(Inventory))]
public class Stats : CompHero
{
    public Hero hero;
    [Header("Character info")]
    public bool isEnemy = false;
    [Tooltip("Hero gained xp.")]
    public int xp = 0;
    [Header("Stats")]
    public int level = 1;
    //A medida que va ganando xp es mas dificil conseguir mas.
    [Tooltip("Hero next xp to level up.")]
    public int nextXp = 100;
    [HideInInspector]
    public int actualNextLevelXP = 0;
    [HideInInspector]
    public int neededXp = 0;

    //Contador de vida del jugador.

    [Tooltip("Hit point regen every Hit point tic time")]
    public float hitPointRegen = 10;
    [Tooltip("Hit point tic time in seconds")]
    public float hitPointTicTime = 1.0f;
    /// <summary>
    /// Seconds accumulated toward the next hit point regen tick; reset to 0 when a tick applies.
    /// </summary>
    private float hitPointTime = 0;
    [Tooltip("Energy regen every Energy tic time")]
    public float energyRegen = 1.0f;
    [Tooltip("Energy tic time in seconds")]
    public float energyTicTime = 0.1f;
    private float energyTime = 0f;
    public bool evadeSpell = false;
    public bool evadeHeal = false;

    [Header("Normal attack Settings.")]
    public float atkMod = 1.0f;
    public float magMod = 1.0f;
    public int normalAttackEnergyCost = 8;
    public float normalAttackCastTime = 0.5f;
    public float normalAttackTime = 0.5f;

    [Header("State")]
    public bool inmuneAll = false;
    public bool inmuneMagic = false;
    public bool inmunePhysic = false;
    public bool inmuneToSlow = false;

    //Items
    public StatsItemsEquipped statsEquipped;

    public float modPhyAtk = 0f;
    public float modMagAtk = 0f;
    public float modPhyDef = 0f;
    public float modMagDef = 0f;

    [HideInInspector]
    public float modHitPoint = 0f;
    [HideInInspector]
    public float modEnergyPoint = 0f;

    public float addPhyAtk = 0f;
    public float addMagAtk = 0f;
    public float addPhyDef = 0f;
    public float addMagDef = 0f;
    [HideInInspector]
    public float addHitPoint = 0f;
    [HideInInspector]
    public float addEnergyPoint = 0f;

    /// <summary>
    /// Physical and magical parts of the last incoming hit after defense and reduction; zeroed at
    /// the start of each Damage call.
    /// </summary>
    [HideInInspector]
    public float enemPhyAtk = 0f;
    [HideInInspector]
    public float enemMagAtk = 0f;

    [HideInInspector]
    public float totalDamage = 0f;
    [Header("Negative state on player")]
    public bool poisoned = false;
    /// <summary>
    /// Gate for poison ticks: Update starts a PoisonDamage coroutine every frame while poisoned,
    /// and only one that finds this true deals damage.
    /// </summary>
    private bool poisonEffect = true;
    /// <summary>
    /// Remaining poison damage; Update clears poisoned once this reaches 0 or below.
    /// </summary>
    private float poisonTotalDamage = 0f;
    private float poisonDamagePertic = 0f;
    private float poisonTimePerTic = 0f;
    public float stunedTime = 0f;
    /// <summary>
    /// Net id credited with the kill when Update finds hit points at 0, as after poison ticks.
    /// </summary>
    private uint poisonNetId_Killer;

    public override Hero Hero()
    {
        return hero;
    }

    void Start()
    {
        if (!NetworkServer.active) {
            enabled = false;
            return;
        }
    }
    /// <summary>
    /// Fills hit points to the hero's maximum, then rebuilds the mod* stats from base, item and
    /// power-up values.
    /// </summary>
    public void initStats(DataStatus ds)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }
        hero.SetPoint( hero.GetMaxPoint() );
        UpdateStats();
    }

    void Update()
    {
        if(!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        if (!hero.IsDead())
        { 
            // Catches hit points that reached 0 outside Damage, such as through poison ticks, and
            // credits the last poisoner.
            if (hero.GetPoint() <= 0)
            {
                Death(poisonNetId_Killer);
            }
            EnergyRegen();
            HitPointRegen();
            if(poisonTotalDamage <= 0)
            {
                poisoned = false;
            }
            if (poisoned)
            {
                StartCoroutine(PoisonDamage());
            }
            // Stun counts down by frame time; the stunned animation stops with 0.5 seconds left
            // and the stun state clears at 0, so a 2 second stun shows the animation for 1.5
            // seconds.
            if (hero.IsStuned())
            {
                stunedTime -= Time.deltaTime;
                if(stunedTime <= 0.5f)
                {
                    hero.Controller().setAnimation_Stunned(false);
                    if (stunedTime <= 0f)
                        hero.set_Stuned(false);
                }
               
            }
        }
    }
    public void UpdateStats()
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        // Each mod value is rebuilt from zero as power-up bonus plus hero base plus equipment, and
        // only attack is scaled by atkMod or magMod. E.g. add 2, base 10, item 3 and atkMod 1.5
        // give modPhyAtk 22.5.
        float a = 0, b = 0, c = 0, d = 0;
        a = addPhyAtk;
        b = addMagAtk;
        c = addPhyDef;
        d = addMagDef;

        modPhyAtk = 0f;
        modPhyAtk += (a + hero.GetPhyAtk() + statsEquipped.phyAtk) * atkMod;
        modMagAtk = 0f;
        modMagAtk += (b + hero.GetMagAtk() + statsEquipped.magAtk) * magMod;
        modPhyDef = 0f;
        modPhyDef += c + hero.GetPhyDef() + statsEquipped.phyDef;
        modMagDef = 0f;
        modMagDef += d + hero.GetMagDef() + statsEquipped.magDef;
    }
    public void EnergyRegen()
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        // Adds energyRegen once per energyTicTime seconds of accumulated frame time while below
        // the maximum, then clamps energy to 0..max; the frame that applies a tick does not add
        // its own deltaTime.
        if (hero.GetEnergy() < hero.GetMaxEnergy())
        {
            if (energyTime >= energyTicTime)
            {
                hero.SetEnergy(hero.GetEnergy() + energyRegen);
                energyTime = 0;
            }
            else
                energyTime += Time.deltaTime;
        }
        if (hero.GetEnergy() < 0)
        {
            hero.SetEnergy(0);
        }
        if (hero.GetEnergy() > hero.GetMaxEnergy())
        {
            hero.SetEnergy(hero.GetMaxEnergy());
        }
    }

    public void HitPointRegen()
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        // Same tick scheme as EnergyRegen with hitPointRegen and hitPointTicTime, then clamps hit
        // points to 0..max.
        if (hero.GetPoint() < hero.GetMaxPoint())
        {           
            if (hitPointTime >= hitPointTicTime)
            {
                hero.SetPoint(hero.GetPoint() + hitPointRegen);
                hitPointTime = 0;
            }
            else
                hitPointTime += Time.deltaTime;
            
        }
        if(hero.GetPoint() < 0)
        {
            hero.SetPoint(0);
        }
        if (hero.GetPoint() > hero.GetMaxPoint())
        {
            hero.SetPoint(hero.GetMaxPoint());
        }
    }

    /// <summary>
    /// Applies one incoming effect in a fixed priority: a power-up starts StatPowerUp and returns
    /// 0, a heal adds phyAmount plus magAmount and returns it negated, otherwise damage is computed
    /// unless inmuneAll is set. The returned damage is truncated to int; 0 comes back when dead or
    /// fully immune.
    /// </summary>
    public int Damage(bool isHeal, bool allyOnly, short casterId, uint netId_Killer
        ,bool isPowerUP,float phyAmount, float magAmount,float stunTime, float modMovement, float effectMovTime
        ,bool poison, float poisonTime, float poisonPerTime
        ,float phyDef, float magDef, float hitPointRegen, float hitPointRegenTicTime, float energyRegen, float energyRegenTicTime, float poweUpTime
        ,bool inmunePhy, bool inmuneMag)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return 0;
        }

        if (!hero.IsDead())
        {
            // Refreshes mod defenses so the formulas below see current power-ups and items.
            UpdateStats();
            enemPhyAtk = 0;
            enemMagAtk = 0;

            //Powerups
            if (isPowerUP)
            {
                StartCoroutine(StatPowerUp(phyAmount, magAmount,phyDef,magDef, hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime, poweUpTime,inmunePhy,inmuneMag));
                return 0;
            }


            //Heal
            if (isHeal)
            {
                totalDamage = phyAmount + magAmount;
                // Totals strictly between 0 and 1 drop to 0, so 0.6 heals nothing while 1.4 heals
                // 1.4 and returns -1.
                if (totalDamage < 1 && totalDamage > 0)
                    totalDamage = 0f;
                hero.SetPoint(hero.GetPoint() + totalDamage);
                return (int)-totalDamage;
            }
            
            
            if (!inmuneAll)
            {
                if (!inmunePhysic)
                {
                    // Damage is scaled by amount/(amount+defense), then by one minus the hero's
                    // reduction. E.g. phyAmount 30, modPhyDef 10, reduction 0.2: 30*30/40 = 22.5,
                    // times 0.8 gives 18.
                    enemPhyAtk = ((phyAmount * (phyAmount / (phyAmount + modPhyDef))))* (1-hero.GetPhyReduction());
                }
                if (!inmuneMagic)
                {
                    enemMagAtk = ((magAmount * (magAmount / (magAmount + modMagDef))))* (1-hero.GetMagReduction());
                }


                // A stun that lands on an already stunned hero adds only half its time to the
                // remaining stun.
                if(stunTime > 0)
                {
                    if (hero.IsStuned())
                    {
                        StunState(stunTime/2f);
                    }else
                        StunState(stunTime);
                }

                // With poison the computed damage is not dealt at once but added to the poison
                // pool and spread over poisonTime, and this caster is credited for a poison death.
                if (poison)
                {
                    totalDamage = enemMagAtk + enemPhyAtk;
                    Poisoned( (totalDamage) ,poisonTime, poisonPerTime);
                    poisonNetId_Killer = netId_Killer;
                }
                if(modMovement != 0f && !inmuneToSlow)
                {
                    // Resets run speed to the controller's original before starting the new
                    // movement change.
                    hero.SetRunSpeed( hero.Controller().originalRunSpeed);
                    StartCoroutine(hero.Controller().ModifyMovement(modMovement, effectMovTime));
                }
                //Damage
                totalDamage =  enemMagAtk + enemPhyAtk;
                if (!poison)
                {
                    if (totalDamage < 1 && totalDamage > 0)
                        totalDamage = 0f;
                    hero.SetPoint(hero.GetPoint() - totalDamage);
                }
                
                // Death is raised here; the dead check at the top keeps later calls from dealing
                // more damage.
                if (hero.GetPoint() <= 0)
                {
                    Death(netId_Killer);
                    hero.SetPoint(0);
                }
                
                return  (int)totalDamage;
            }
            return 0;
        }
        return 0;
    }
    
    
    /// <summary>
    /// New damage is added to the remaining pool, but the per-tick amount comes from this
    /// application alone: 20 damage over time 5 gives 4 per tick, dealt every poisonPerTime seconds
    /// by PoisonDamage.
    /// </summary>
    public void Poisoned(float poisonDamageValue, float time, float poisonPerTime)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        poisonDamagePertic = 0;
        poisoned = true;
        poisonTotalDamage = poisonTotalDamage+poisonDamageValue;
        poisonTimePerTic = poisonPerTime;
        poisonDamagePertic += poisonDamageValue / time;
    }
    
    /// <summary>
    /// Level follows xp = 100*level squared, so level is floor(0.1*sqrt(xp)). E.g. xp 950: sqrt is
    /// about 30.8, level 3; nextXp = 100*4*4 = 1600, neededXp 650, band width 1600-900 = 700. Level
    /// only ever rises here.
    /// </summary>
    public void GainXP(int gainXp)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }
        xp += gainXp;
        int currentLevel = (int)(0.1f * Mathf.Sqrt(xp));
        if(currentLevel > level)
        {
            LeveUP(currentLevel);
        }
        nextXp = 100 * (level + 1) * (level + 1);
        neededXp = nextXp - xp;
        actualNextLevelXP = nextXp - 100 * level * level;
    }

    public void LeveUP(int currentLevel)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }
        level = currentLevel;
    }

    //Status
    private void StunState(float time)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        hero.set_Stuned(true);
        stunedTime = stunedTime+time;        
        hero.Controller().setAnimation_Stunned(true);
    }

    //Cuando muere el Gameobject.
    public void Death(uint netId_Killer)
    {
        if (!NetworkServer.active)
        {
            Debug.Log("!!!!!!Bad Funcion");
            return;
        }

        // The RPC carries the killer's net id and this hero's own; disabling the component then
        // stops Update regen, poison and stun timers.
        hero.Observer().CallRpc_Dead(netId_Killer,hero.Observer().netId.Value);
        hero.set_Dead(true);
        enabled = false;
        hero.Controller().setAnimation_Dead();
    }
    /// <summary>
    /// Bonuses are percentages of the hero's base stats, e.g. PhyAtk 50 on base 20 adds 10. The
    /// add* fields are overwritten at the start and reach the mod* stats the next time UpdateStats
    /// runs, as at the start of Damage; after powerUpTime the same amounts are subtracted and
    /// negative results clamp to 0.
    /// </summary>
    public  IEnumerator StatPowerUp(float PhyAtk, float MagAtk,float phyDef,float magDef
                                    ,float hitPointRegen,float hitPointRegenTicTime,float energyRegen,float energyRegenTicTime,float powerUpTime
                                    ,bool inmunePhy,bool inmuneMag) {

        if(inmuneMag || inmunePhy)
        {
            StartCoroutine(InmuneState(powerUpTime,inmuneMag,inmunePhy));
        }
        if(energyRegen != 0f || hitPointRegen != 0f)
        {
            StartCoroutine(RegensState(powerUpTime,hitPointRegen, hitPointRegenTicTime, energyRegen, energyRegenTicTime));
        }

        addPhyAtk = Hero().GetPhyAtk() * PhyAtk / 100;
        addMagAtk = Hero().GetMagAtk() * MagAtk / 100;
        addPhyDef = Hero().GetPhyDef() * phyDef / 100;
        addMagDef = Hero().GetMagDef() * magDef / 100;

        // Kept apart so the amount removed later is this power-up's own, even if add* changes
        // meanwhile.
        float PhyAtkTemp = Hero().GetPhyAtk() * PhyAtk / 100;
        float MagAtkTemp = Hero().GetMagAtk() * MagAtk / 100;
        float phyDefTemp = Hero().GetPhyDef() * phyDef / 100;
        float magDefTemp = Hero().GetMagDef() * magDef / 100;

        yield return new WaitForSeconds(powerUpTime);

        addPhyAtk -= PhyAtkTemp;
        addMagAtk -= MagAtkTemp;
        addPhyDef -= phyDefTemp;
        addMagDef -= magDefTemp;

        if(addPhyAtk <= 0f)
        {
            addPhyAtk = 0f;
        }
        if (addMagAtk <= 0f)
        {
            addMagAtk = 0f;
        }
        if (addPhyDef <= 0f)
        {
            addPhyDef = 0f;
        }
        if (addMagDef <= 0f)
        {
            addMagDef = 0f;
        }
    }

    /// <summary>
    /// Deals one tick, shows it in a popup with the value truncated to short, then holds
    /// poisonEffect false for poisonTimePerTic so coroutines started in later frames pass without
    /// effect.
    /// </summary>
    IEnumerator PoisonDamage()
    {
        if (poisonEffect)
        {
            hero.SetPoint(hero.GetPoint()- poisonDamagePertic);
            poisonTotalDamage -= poisonDamagePertic;
            hero._pop_up.popUp((short)poisonDamagePertic, 2);
            poisonEffect = false;
            yield return new WaitForSeconds(poisonTimePerTic);
            poisonEffect = true;            
        }
    }

    /// <summary>
    /// Full immunity needs both flags and also resets run speed to the original; after inmuneTime
    /// all three flags clear together.
    /// </summary>
    IEnumerator InmuneState(float inmuneTime,bool inmuneMag,bool inmunePhy)
    {
        inmuneAll = inmuneMag && inmunePhy;
        if (inmuneAll)
        {
            Hero().SetRunSpeed(hero.Controller().originalRunSpeed);
        }
        inmunePhysic = inmunePhy;
        inmuneMagic = inmuneMag;
        yield return new WaitForSeconds(inmuneTime);
        inmunePhysic = false;
        inmuneMagic = false;
        inmuneAll = false;
    }

    /// <summary>
    /// Adds the boosts to regen amounts and tick times and subtracts the same values after
    /// powerUpTime, so overlapping boosts stack and unwind separately. A positive tick-time boost
    /// lengthens the interval, e.g. 1 s plus 0.5 s gives one tick every 1.5 s.
    /// </summary>
    IEnumerator RegensState(float powerUpTime,float pointRegen,float pointRegenTicTime, float energyPointRegen,float energyRegenTicTime)
    {
        hitPointRegen += pointRegen;
        hitPointTicTime += pointRegenTicTime;
        energyRegen += energyPointRegen;
        energyTicTime += energyRegenTicTime;
        Debug.Log("Rgen start");

        yield return new WaitForSeconds(powerUpTime);
        Debug.Log("Rgen end");

        hitPointRegen -= pointRegen;
        hitPointTicTime -= pointRegenTicTime;
        energyRegen -= energyPointRegen;
        energyTicTime -= energyRegenTicTime;

    }
}
