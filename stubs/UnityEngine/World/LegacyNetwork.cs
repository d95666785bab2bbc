// Stand-in for Unity's legacy Network class (UnityEngine): only Network.player.ipAddress, this
// machine's loopback address (the stand-in's network reaches this machine only), headless.
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string ipAddress { get; internal set; }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer { ipAddress = "127.0.0.1" }; }
        }
    }
}
