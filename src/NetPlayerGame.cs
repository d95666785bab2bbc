using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public abstract class NetPlayerGame : NetPlayerSyncVar
{
    // Misc variables
    public System.Action<bool> eventHeroActive;
    public System.Action<DataHeroDead> eventHeroDead;
    public System.Action eventHeroRevive;
    public System.Action<int> eventLevelUp;

    [Header("Variables (No Sync)")]
    [Space(20)]
    public short index_hero = -1;
    public short characterTeam = -1;
    public string nickName = string.Empty;
    public short characterSimbol = -1;
    public short level = -1;
    public short timeDead = 6;
    public short timeDeadAutoRevive = 4;
    public InstantiateHero player;

    [Header("Set Skill slot")]
    public int[] idSkillButton = new int[3];

    public void LoadDataState(DataStatus ds)
    {
        this.UpdateDataStats(ds, true);        
        ResetActions();
    }
    public void UpdateDataStats(DataStatus ds, bool init)
    {
        Networkds = ds;

        if (isServer)
        {
            if (eventDataStatusUpdated != null)
                eventDataStatusUpdated(ds);
        }
        ResetStats(init);
    }
    public void ResetDataState()
    {
        ResetStats(true);
        ResetActions();
    }
    void ResetStats(bool init)
    {
        // HitPoints
        short maxHitPoint = (short)(ds.maxHitPoint * (ds.hitPoint / 100f));
        if (init)
            Networknet_hitPoint = maxHitPoint;
        Networknet_maxHitPoint = maxHitPoint;

        // EnergyPoints
        var maxEnergyPoint = (short)(ds.maxEnergyPoint * (ds.energyPoint / 100f));
        if (init)
            Networknet_energyPoint = maxEnergyPoint;
        Networknet_maxEnergyPoint = maxEnergyPoint;

        // Run speed
        SetRunSpeed(ds.runSpeed);
    }
    void ResetActions()
    {
        NetworkheroActive = false;
        NetworkisRunning = false;
        NetworkinAction = false;
        NetworkisStunned = false;
        this.setDead(false);
    }

    //Method that sets the player's items at start or if it has changed
    public void EquipItems(int indexWeapon = -1, int indexNeck = -1, int indexRing1 = -1, int indexRing2 = -1)
    {
        if (isServer)
            _equipItems(indexWeapon, indexNeck, indexRing1, indexRing2);
        else
            Cmd_EquipItems(indexWeapon, indexNeck, indexRing1, indexRing2);
    }
    private void _equipItems(int indexWeapon, int indexNeck, int indexRing1, int indexRing2)
    {
        var dsNew = ds;
        if (indexWeapon >= 0)
            dsNew.weaponEquip = (uint)indexWeapon;
        if (indexNeck >= 0)
            dsNew.neckEquip = indexNeck;
        if (indexRing1 >= 0)
            dsNew.ring1Equip = indexRing1;
        if (indexRing2 >= 0)
            dsNew.ring2Equip = indexRing2;
        UpdateDataStats(dsNew, false);
        player.Hero()._inventory.Equip();
    }

    // Level
    [ClientRpc(channel = 2)]
    public void Rpc_LevelUp(short level)
    {
        this.level = level;
        // Send Event level Up
        if (eventLevelUp != null)
            eventLevelUp((int)level);
    }

    // Revive
    [ClientRpc(channel = 2)]
    public void Rpc_Revive(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        Revive(startPos, startRotate, characterTeam, level, nickName, index_hero, index_ranura);
    }

    // Set Start Status
    [ClientRpc(channel = 2)]
    public void Rpc_SetStartStatus(Vector3 startPos, Vector3 rotate, short characterTeam, short level, string characterName, short index_hero, short index_ranura)
    {
        SetStartStatus(startPos, rotate, characterTeam, level, characterName, index_hero, index_ranura);
    }

    // Attack to client
    [ClientRpc]
    public void Rpc_AnimationHeroAttack(short attackId)
    {
        player.Hero()._inventory.ActivateWeaponTrail(true);
        player.Hero()._animator.ApplyAnimationAttack(attackId);
    }

    // Spell to client
    [ClientRpc]
    public void Rpc_AnimationHeroSpell(short id_spell)
    {
        player.Hero()._inventory.ActivateWeaponTrail(true);
        player.Hero()._animator.ApplyAnimationSpell(id_spell);
    }

    // Animation stunned to client
    [ClientRpc]
    public void Rpc_AnimationHeroStunned()
    {
        player.Hero()._inventory.ActivateWeaponTrail(false);
        player.Hero()._animator.ApplyAnimationStunned();
        player.Hero()._statusEffect.StunnedState(true);
    }

    // Animation quit stunned to client
    [ClientRpc]
    public void Rpc_QuitAnimationHeroStunned()
    {
        player.Hero()._animator.QuitAnimationStunned();
        player.Hero()._statusEffect.StunnedState(false);
    }

    // Animation dead to client
    [ClientRpc]
    public void Rpc_AnimationHeroDead()
    {
        player.Hero()._inventory.ActivateWeaponTrail(false);
        player.Hero()._animator.ApplyAnimationDead();
    }

    // PopUp to Client
    [ClientRpc]
    public void Rpc_PopUp(short amount, int type)
    {
        player.Hero()._pop_up.InstancePopUp(amount, type);
    }

    // Dead to client
    [ClientRpc]
    public void Rpc_Dead(uint netId_killer, uint netId_dead)
    {
        if (eventHeroDead != null)
        {
            eventHeroDead(new DataHeroDead()
            {
                netId_killer = netId_killer,
                netId_dead = netId_dead
            });

            OnHeroDead();
        }
    }

    // Desactivate Trails client
    [ClientRpc]
    public void Rpc_DesActivateTrails()
    {
        player.Hero()._inventory.ActivateWeaponTrail(false);
    }

    // Enrage animation to client
    [ClientRpc]
    public void Rpc_EnRageAnimation()
    {
        player.Hero()._animator.ApplyEnrageStateAnimation();
    }

    // Displace to client
    [TargetRpc(channel = 0)]
    public void Target_SendToClientDisplace(NetworkConnection target, float startTime, float time, bool forward)
    {
        StartCoroutine(player.Hero().Controller().Displace(startTime, time, forward));
    }

    // Impact to client
    [TargetRpc(channel = 1)]
    public void Target_Impacto(NetworkConnection target, MagnitudeType effectMagnitude)
    {
        Impacto(effectMagnitude);
    }

    #region Commands
    //
    //  Sending EquipItems to Server
    //
    [Command(channel = 2)]
    void Cmd_EquipItems(int indexWeapon, int indexNeck, int indexRing1, int indexRing2)
    {
        EquipItems(indexWeapon, indexNeck, indexRing1, indexRing2);
    }

    //
    //  Sending DataStructure from the Client to the Server
    //
    [Command(channel = 2)]
    public void Cmd_SetDataStats(DataStatus ds)
    {
        this.LoadDataState(ds);
        StartCoroutine(ServerStartPlayers());
    }

    //
    //  Sending Angle from client to Server
    //
    [Command]
    public void Cmd_SendToServerAngle(short angle)
    {
        if (isServer)
            transform.eulerAngles = new Vector3(0, angle, 0);
    }

    //
    //  Sending runing animation from client to Server
    //
    [Command]
    public void Cmd_AnimationRunning(bool isRunning)
    {
        NetworkisRunning = isRunning;
    }

    // Sending inAction from Client to Server
    [Command]
    public void Cmd_SetInAction(bool inAction)
    {
        if (inAction == false)
            Rpc_DesActivateTrails();

        NetworkinAction = inAction;
    }

    // Sending Attack from Client to Server
    [Command]
    public void Cmd_HeroAttack(short attackId)
    {
        if (player.Hero().Controller().CanMakeAction())
        {
            player.Hero().Controller().StopAll();
            player.Hero()._skill.StartAttack(attackId);
        }
    }

    // Sending Target from client to server
    [Command]
    public void Cmd_SetTarget(uint id_netId)
    {
        player.Hero().SetTarget(id_netId);
    }

    // Sending Quit Target from client to server
    [Command]
    public void Cmd_QuitTarget()
    {
        player.Hero().QuitTarget();
    }

    // Sending Skill from Client to Server
    [Command]
    public void Cmd_HeroSkill(short id_skill, short id_button)
    {
        if (player.Hero().Controller().CanMakeAction())
        {
            player.Hero().Controller().StopAll();

            player.Hero()._skill.StartSkill(id_skill, id_button);
            player.Hero()._skill.coldownSlots[id_button] = player.Hero()._skill.skillColdown;           
        }
    }
    #endregion

    public abstract void InstanceHero(short index_hero);
    public abstract void OnHeroDead();
    public abstract IEnumerator ServerStartPlayers();
    public abstract void Impacto(MagnitudeType effectMagnitude);
}
