using System;

/// <summary>
/// Serializable so it can travel as a SyncVar field of NetPlayerLobby. It is serialized by
/// _WriteDataPlayerLobby_None and _ReadDataPlayerLobby_None; keep both in step with these fields.
/// </summary>
[Serializable]
public struct DataPlayerLobby
{
	public short id_hero;
	public short level_hero;
	public float stats;
	public string nickName;
	public bool data_loaded;
	public UserAuthorized user_authorized;

	public void setNickName(string nickName)
	{
		this.nickName = nickName;
	}

	public string getNickName()
	{
		return nickName;
	}

	public void setIdHero(short id_hero)
	{
		this.id_hero = id_hero;
	}

	public short getIdHero()
	{
		return id_hero;
	}

	public void setLevelHero(short level_hero)
	{
		this.level_hero = level_hero;
	}

	/// <summary>
	/// Returns level_hero despite its spelling.
	/// </summary>
	public short getLeveHero()
	{
		return level_hero;
	}
}
