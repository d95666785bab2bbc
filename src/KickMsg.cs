/*
 * Carries a disconnect reason, sent as an int. Serialize and Deserialize must use the same layout,
 * and an unset reason defaults to other.
 */
using UnityEngine.Networking;

public class KickMsg : MessageBase
{
    public TypeDisconnectClient tipo_desconect = TypeDisconnectClient.other;

    public static short MsgId = 48;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write((int)tipo_desconect);
    }

    public override void Deserialize(NetworkReader reader)
    {
        tipo_desconect = (TypeDisconnectClient)reader.ReadInt32();
    }
}
