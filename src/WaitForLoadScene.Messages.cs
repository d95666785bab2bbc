/*
 * Empty messages for the scene-load handshake. Only their ids matter: EventNetManager registers
 * ClientLoadSceneGameMsg on the host's own server connection, and the other two on client
 * connections.
 */
using UnityEngine.Networking;

public class ClientLoadSceneGameMsg : MessageBase
{
    /// <summary>
    /// Each id must differ from the other message ids registered on the same connection.
    /// </summary>
    public static short MsgId = 97;

    public override void Serialize(NetworkWriter writer)
    {
       
    }

    public override void Deserialize(NetworkReader reader)
    {
        
    }
}

public class ConfirmToClientMsg : MessageBase
{
    public static short MsgId = 98;

    public override void Serialize(NetworkWriter writer)
    {
       
    }

    public override void Deserialize(NetworkReader reader)
    {
        
    }
}


public class AllClientsLoadSceneGame : MessageBase
{
    public static short MsgId = 99;

    public override void Serialize(NetworkWriter writer)
    {
        
    }

    public override void Deserialize(NetworkReader reader)
    {
        
    }
}
