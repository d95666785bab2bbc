/*
 * Player object for a networked hero match. It lazily fills and caches its item and skill lists
 * from the serialized hero database, falling back to the hero chosen by ds.index_hero. Each
 * LateUpdate it triggers server-side level-ups and matches the hero object's active state to the
 * synced heroActive flag. Rotation is sent to the server only when the angle changes, and reviving
 * uses either the current transform or the stored start transform. On destroy it unregisters from
 * HeroContend and destroys its hero.
 */
using UnityEngine;
using UnityEngine.Networking;

using Moba;

public abstract class NetObserver : NetPlayerGame
{
    public NetworkTransform nt;
    public Target_Observer target_observer;
    /// <summary>
    /// Set by OnStartLocalPlayer to the instance owned by this client.
    /// </summary>
    public static NetObserver localObserver;

    [HideInInspector]
    public bool load_all;

    [Header("Hero DataBase"), SerializeField]
    private HeroDB heroDB;

    SkillDB skills;

    public abstract bool IsHeroLocalServer();
    public abstract bool IsHeroNoLocalClientExterno();

    /// <summary>
    /// Starts at -999 so the first Rotate call sends its angle; ResetLastRotate restores it to
    /// force the next angle out.
    /// </summary>
    short lastRotation = -999;
    /// <summary>
    /// Empty until SetItemsDB; the accessors below treat null or empty as unset and fill from
    /// heroDB.
    /// </summary>
    WeaponItem[] weapons = new WeaponItem[0];
    NeckDB.NeckItem[] necks = new NeckDB.NeckItem[0];
    RingDB.RingsItem[] rings = new RingDB.RingsItem[0];

    public GameObject HeroPrefab(int index_hero) {
        return heroDB.AllHero[index_hero].heroPrefab;
    }

    public void SetItemsDB( WeaponItem[] weapons , NeckDB.NeckItem[] necks, RingDB.RingsItem[] rings) {
        this.weapons = weapons;
        this.necks = necks;
        this.rings = rings;
    }

    /// <summary>
    /// The fallback list is taken from the hero at ds.index_hero when first needed and then cached,
    /// so a later change of hero index does not refresh it.
    /// </summary>
    public WeaponItem[] Weapons() {
        if (weapons == null || weapons.Length == 0)
            weapons = heroDB.AllHero[ds.index_hero].weaponDB.weaponList;
        return weapons;
    }

    /// <summary>
    /// Filled once from the selected hero and kept afterwards.
    /// </summary>
    public SkillDB Skills() {
        if(skills == null)
            skills = heroDB.AllHero[ds.index_hero].skillDB;
        return skills;
    }

    public NeckDB.NeckItem[] Necks() {
        if (necks == null || necks.Length == 0)
            necks = heroDB.neckDB.neckList;
        return necks;
    }

    public RingDB.RingsItem[] Rings() {
        if (rings == null || rings.Length == 0)
            rings = heroDB.ringDB.ringsList;
        return rings;
    }



    void Awake()
    {
        target_observer.gameObject.SetActive(false);
        load_all = false;
    }

    public override void OnStartLocalPlayer()
    {
        localObserver = this;
    }

    void LateUpdate()
    {
        // Runs only on the server while target and base experience differ; each level reached is
        // sent to clients through Rpc_LevelUp.
        if (targetExperience != baseExperience && NetworkServer.active)
            MobaPlayerExperience.FunctionExperience(this, (short newLevel)=> { this.Rpc_LevelUp(newLevel); });

        if (player)
        {
            Hero class_hero = player.Hero();
            // Comparing with activeSelf makes the event fire once per change, and only after the
            // game has started.
            if (class_hero && class_hero.gameObject.activeSelf != heroActive && GameEvent.IsInitGame)
            {
                class_hero.SetActive(heroActive);
                this.eventHeroActive?.Invoke(heroActive);
            }
        }
    }

    public void EventEndGame (int team_victory)
    {
        // The winning team is not read here; every hero becomes immune and stops moving.
        Hero()._status.inmuneAll = true;
        Hero().Controller().canMove = false;
    }

    public Hero Hero()
    {
        return player.Hero();
    }

    public void ReviveHero()
    {
        ResetDataState();
        // An auto-revive brings the hero back where this object stands; the flag is cleared first
        // so the next revive uses the start transform.
        if (triggerAutoRevive)
        {
            this.triggerAutoRevive = false;
            StartCoroutine(ReviveHero(this.transform.position, this.transform.eulerAngles));
        }
        else
        {
            StartCoroutine(ReviveHero(start_pos, start_rotation));
        }
    }

    public override void SetStartTransform( Vector3 startPos , Vector3 startRotate)
    {
        // Sends the start transform together with team, level, nickname, hero index and symbol in
        // one RPC.
        CallRpc_SetStartStatus(startPos, startRotate, this.characterTeam, this.level, nickName, ds.index_hero, characterSimbol);
    }

    public void ResetLastRotate()
    {
        lastRotation = -999;
    }

    public bool IsHeroActive()
    {
        return heroActive;
    }

    public bool IsLoadAll()
    {
        return load_all;
    }

    public void Rotate(short newAngle)
    {
        // Only a changed angle produces a command, so holding the same rotation sends nothing.
        if (lastRotation != newAngle)
        {
            this.lastRotation = newAngle;
            CallCmd_SendToServerAngle(this.lastRotation);
        }
    }

    void OnDestroy()
    {
        HeroContend.RemoveObserver(this);
        if (this.Hero())
        {
            this.Hero().DestroyHero();
        }
    }
}
