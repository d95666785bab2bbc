/*
 * An empty message. Its arrival alone tells clients, through SendRedyForStart, that the game can
 * start.
 */
using UnityEngine.Networking;

public class RedyForStartMsg : MessageBase
{
    public static short MsgId = 49;

    public override void Serialize(NetworkWriter writer)
    {
       
    }

    public override void Deserialize(NetworkReader reader)
    {
        
    }
}
