/*
 * Hero is an abstract hero component that fronts a networked NetObserver, and most of its getters
 * and setters read or write that observer's fields. SetObserver must run before anything else: it
 * stores the observer and then calls the private Instantiate. That method initializes every
 * CompHero component on the object and spawns the points bar and target-select marker as children.
 * SetActive(true) enables the object and then activates each CompHero. Subclasses supply the
 * controller that SetTarget and QuitTarget write to, and decide how the hero is destroyed.
 */
using UnityEngine;

public abstract class Hero : MonoBehaviour
{    
    /// <summary>
    /// Subclasses return their own controller; the targeting methods below write its target field.
    /// </summary>
    public abstract HeroController Controller();
    public abstract void DestroyHero();

    public HeroTargetSelect prefab_target_select;
    public PointsBars    prefab_points_bars;

    [HeaderAttribute("Point Bar")]
    public float y_par = 2;
    
    [HeaderAttribute("Target Selected")]
    public float sizeTargetSelected = 1.3f;

    [HeaderAttribute("Trigger Target Selected")]
    public bool customTriggerSelected;
    public float sizeRadius;
    public float sizeHeight;
    


    

    [HeaderAttribute("Componentes")]
    [SpaceAttribute(20)]
    public Stats                _status;
    public SkillManager         _skill;
    public Inventory            _inventory;
    public HeroAnimator         _animator;
    public PopUp                _pop_up;
    public HeroActions          _action;
    public PointsBars    _points_bars;
    public HeroTargetSelect    _target_select;

    public NetObserver observer;

    public StatusEffects        _statusEffect;

    /// <summary>
    /// Inside this method, Instantiate(prefab, transform) resolves to Unity's Object.Instantiate
    /// overload, not to this parameterless method. Each call spawns a new bar and marker.
    /// </summary>
    void Instantiate(){
        var _components = gameObject.GetComponents<CompHero>();
        foreach(CompHero t in _components){
            t.Instantiate();
        }

        _points_bars = Instantiate(prefab_points_bars,transform);
        _points_bars.hero = this;
        _points_bars.transform.localPosition = new Vector3(0,y_par,0);
        _points_bars.transform.localRotation = Quaternion.identity;

        // Init reads this hero's observer and subscribes to its selection event, so the observer
        // must already be assigned, which SetObserver does before calling here.
        _target_select = Instantiate(prefab_target_select,transform).Init(this);
        _target_select.transform.localPosition = new Vector3(0,0,0);
        _target_select.transform.localRotation = Quaternion.identity;
    }

    void Activate(){
        var _components = gameObject.GetComponents<CompHero>();
        foreach(CompHero t in _components){
            t.Activate();
        }
    }

    /// <summary>
    /// Only enabling notifies the components: the object is enabled first, then each CompHero is
    /// activated. Disabling just deactivates the object.
    /// </summary>
    public void SetActive(bool active){
        if(active){
            gameObject.SetActive(true);
            Activate();
        }else{
            gameObject.SetActive(false);
        }
    }

    public NetObserver Observer(){
        return observer;
    }

    public void SetObserver(NetObserver observer){
        this.observer = observer;
        Instantiate();
        
    }

    public void setStartTransform(Vector3 startPos, Vector3 startRotate)
    {
        transform.position = startPos;
        transform.eulerAngles = startRotate;
    }

    public void setDataStats(DataStatus ds){
            _status.initStats(ds);
    }

    #region NET_GET_SET

    /// <summary>
    /// Each observer whose network id matches is assigned in turn, so the last match wins. If none
    /// matches, the current target is left unchanged. The stored target is the observer's
    /// GameObject.
    /// </summary>
    public void SetTarget(uint id_hero_target)
    {
        var heros = HeroContend.instance.AllObservers();
        foreach (NetObserver obs in heros)
        {
            if (obs.netId.Value == id_hero_target)
            {
                SetTarget(obs.gameObject);
            }
        }
    }

    public void SetTarget(GameObject hiro)
    {
        Controller().target = hiro;
    }
    public void QuitTarget()
    {
        Controller().target = null;
    }
    public bool InAction()
    {
        return observer.inAction;
    }
    /// <summary>
    /// The command is sent only when the value differs from the observer's, so repeated calls with
    /// the same state send nothing.
    /// </summary>
    public void set_InAction(bool inAction)
    {
        if (observer.inAction != inAction)
        {
            observer.CallCmd_SetInAction(inAction);

        }

    }

    public bool IsStuned()
    {
        return observer.isStunned;
    }

    public void set_Stuned(bool isStuned)
    {
        // Unlike set_InAction, this writes the observer's networked property directly rather than
        // through a command.
        observer.NetworkisStunned = isStuned;
    }

    public bool IsDead()
    {
        return observer.IsDead();
    }

    public void set_Dead(bool isDead)
    {
        observer.setDead(isDead);
    }

    /// <summary>
    /// Only slots 0 to 2 exist. Any other id reads as 0, and setColdown ignores it.
    /// </summary>
    public short getColdown(int id_coldown)
    {

        switch (id_coldown)
        {
            case 0:
                return observer.coldownSlots_0;
            case 1:
                return observer.coldownSlots_1;
            case 2:
                return observer.coldownSlots_2;
            default:
                return 0;
        }

    }

    public void setColdown(int id_coldown, short value)
    {
        switch (id_coldown)
        {
            case 0:
                if (observer.coldownSlots_0 != value)
                {
                    observer.NetworkcoldownSlots_0 = value;
                }
                break;
            case 1:
                if (observer.coldownSlots_1 != value)
                {
                    observer.NetworkcoldownSlots_1 = value;
                }
             break;
            case 2:
                if (observer.coldownSlots_2 != value)
                {
                    observer.NetworkcoldownSlots_2 = value;
                }
            break;
        }
    }
    public float GetPoint()
    {
        return observer.net_hitPoint;
    }

    public float GetMaxPoint()
    {
        return observer.net_maxHitPoint;
    }

    /// <summary>
    /// The float is truncated to a short before comparing and writing: 12.7 becomes 12, so a later
    /// call with 12.3 sends nothing.
    /// </summary>
    public void SetPoint(float point)
    {
        if (observer.net_hitPoint != (short)point)
        {
            observer.Networknet_hitPoint = (short)point;
        }
    }

    public void setMaxPoint(float maxPoint)
    {
        if (observer.net_maxHitPoint != (short)maxPoint)
        {
            observer.Networknet_maxHitPoint = (short)maxPoint;
        }
    }

    public float GetEnergy()
    {
        return observer.net_energyPoint;
    }

    public float GetMaxEnergy()
    {
        return observer.net_maxEnergyPoint;
    }

    /// <summary>
    /// Same truncation as hit points: energy 40.9 is stored as 40.
    /// </summary>
    public void SetEnergy(float Energy)
    {
        if (observer.net_energyPoint != (short)Energy)
        {
            observer.Networknet_energyPoint = (short)Energy;
        }
    }

    public void setMaxEnergy(float maxEnergy)
    {
        if (observer.net_maxEnergyPoint != (short)maxEnergy)
        {
            observer.Networknet_maxEnergyPoint = (short)maxEnergy;
        }
    }
    public float GetRunSpeed()
    {
        return observer.GetRunSpeed();
    }

    public void SetRunSpeed(float RunSpeed)
    {
        observer.SetRunSpeed(RunSpeed);
    }

    /// <summary>
    /// Attack, defence and reduction values come from the observer's ds data.
    /// </summary>
    public float GetPhyAtk()
    {
        return observer.ds.phyAtk;
    }
    public float GetMagAtk()
    {
        return observer.ds.magAtk;
    }
    public float GetMagDef()
    {
        return observer.ds.magDef;
    }
    public float GetPhyDef()
    {
        return observer.ds.phyDef;
    }
    public float GetPhyReduction()
    {
        return observer.ds.phyReduction;
    }
    public float GetMagReduction()
    {
        return observer.ds.magReduction;
    }

    #endregion
    /// <summary>
    /// Uses the observer's CharacterController radius first, then its CapsuleCollider radius, and
    /// returns 1 when it has neither.
    /// </summary>
    public float GetRadiusCollider()
    {
        CharacterController hero = Observer().GetComponent<CharacterController>();
        if (hero)
        {
            return hero.radius;
        }

        CapsuleCollider hero2 = Observer().GetComponent<CapsuleCollider>();
        if (hero2)
        {
            return hero2.radius;
        }

        return 1;
    }


    /// <summary>
    /// Only spell damage is evaded, and only while evadeSpell is set. Penetrating or
    /// damage-over-time spells are reported as evaded but left alive; any other evaded spell is
    /// destroyed here.
    /// </summary>
    public bool EvadeDamage(Damage damage)
    {
        if (_status.evadeSpell && damage.typeDamage == TypeDamage.Spell)
        {
            if(damage.isPenetrate || damage.isDPS){
                return true;
            }else{
                damage.Destroy();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A heal is refused only when evadeHeal is set and the damage is marked onlyAllied or
    /// isPowerUP. Nothing is destroyed.
    /// </summary>
    public bool EvadeHeal(Damage damage)
    {
        if (_status.evadeHeal)
        {
            if (damage.onlyAllied || damage.isPowerUP)
            {
                return true;
            }
        }
        return false;
    }


    void OnDrawGizmosSelected()
    {
    }

}
