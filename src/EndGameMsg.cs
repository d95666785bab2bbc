using UnityEngine.Networking;

public class EndGameMsg : MessageBase
{
    public static short MsgId = 147;

    //recibe como valor, el id_team que ha ganado. -1 es que han empatado
    public int team_victory;

    public override void Serialize(NetworkWriter writer)
    {
        // -1 is sent as a packed uint of 0xFFFFFFFF (five bytes) and casts back to -1 on reading.
        writer.WritePackedUInt32((uint)team_victory);
    }

    public override void Deserialize(NetworkReader reader)
    {
        team_victory = (int)reader.ReadPackedUInt32();
    }
}
