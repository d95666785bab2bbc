/*
 * Shared enums for hero kinds, sound effects, damage and update timing, UI and game states,
 * training stats, item slots and game worlds.
 */
using UnityEngine;
using System;
using Unity;

public enum HeroType
{
	RangeHero,
	MeleeHero,
	Creep
}

public enum TypeDelay
{
	rapido,
	medio,
	lento,
	muyLento
}

[Serializable]
public struct SettingSoundEffect{
    public string name;
    public AudioClip clip;
    public TypeSoundEffect type;
}

public enum TypeSoundEffect{
    Button01,
    MainMenu,
    SkillSelect,
    SkillEquip,
    EquipRing,
    EquipNeck,
    EquipWeapon,
    Trainig,
    Lobby,
    Gears,
    DryarisIntro,
	AmothekIntro,
	GladiusIntro,
	KilaIntro,
	AniaIntro,
	SelaniaIntro,
    MainMenuOpens,
    Skillusage,
	OutArrow,
	InArrow,
    PortalOn,
    PortalOff,
    BuyCorrect,
    BuyIncorrect,
    MarkusIntro,
    FenryrIntro,
    Dintro
}

public enum TypeDamage
{
	Attack,
	Spell
}

public enum TypeUpdate
{
	Update,
	FixedUpdate
}

public enum MagnitudeType{
    Low,
    Middle,
    Big,
    Ultra,
    SuperUltra
}

public enum GameState{
    InLoading,
    InGame,
    InPause,
    ClosingGame
}

public enum PrincipalState{
    RuletaSelect,
    /// <summary>
    /// DevelopSelect is forced to 2, so 1 has no name and the entries after it continue at 3
    /// through 7.
    /// </summary>
    DevelopSelect = 2,
    InfoSelect,
    Setting,
    Update,
    Exit,
	AdvertenciaSurvival
}

public enum TypeEntrenar{
	/// <summary>
	/// none is -1, so vida, the first stat, is 0 and the six stats run from 0 to 5.
	/// </summary>
	none=-1,
	vida,
	energia,
	a_fisico,
	d_fisica,
	a_magico,
	d_magica
}

public enum TypeIA
{
	Player,
	Creep,
	Structure
}

public enum TypePanelTienda
{
	Inventaio,
	Items,
	Recursos
}

public enum FadeInOutStatus
{
	In,
	Out,
	InOut,
	In_OutAfterCollision,
	InAfterCollision,
	OutAfterCollision,
	InOutAfterCollision
}

public enum TypeItem
{
	/// <summary>
	/// None is -1, which leaves Weapon, Ring and Neck at 0, 1 and 2. The Moba namespaces declare
	/// separate enums with these same values.
	/// </summary>
	None = -1,
	Weapon,
	Ring,
	Neck
}

/// <summary>
/// SettingWorld.id of each game's world in MapDB; ADVENTURE..ADVENTURE4 are world_select 1..4.
/// </summary>
public enum TYPE_GAMES
{
	MULTIPLAYER,
	ADVENTURE,
	ADVENTURE2,
	ADVENTURE3,
	ADVENTURE4,
	SURVIVAL
}

/// <summary>
/// Values of the training item's Animator int "state".
/// </summary>
public enum StateAnimatorItem
{
	enable,
	disable,
	disableInmediato,
	entrenamiento
}
