// Stand-in for UNet's NetworkDiscovery (UnityEngine.Networking): a component that announces a game
// (as server) or listens for announcements (as client) on broadcastPort, headless. This build has
// no UDP transport between processes, so nothing is sent and OnReceivedBroadcast is never heard.
namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        const int MaxBroadcastData = 1024;

        public int broadcastPort = 47777;
        public string broadcastData = "HELLO";

        public bool running { get; private set; }
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }

        public bool Initialize()
        {
            if (broadcastData.Length >= MaxBroadcastData)
            {
                Debug.LogError("NetworkDiscovery Initialize - data too large. max is " + MaxBroadcastData);
                return false;
            }
            return true;
        }

        public bool StartAsServer()
        {
            if (running)
            {
                Debug.LogError("NetworkDiscovery StartAsServer already started");
                return false;
            }
            running = isServer = true;
            return true;
        }

        public bool StartAsClient()
        {
            if (running)
            {
                Debug.LogError("NetworkDiscovery StartAsClient already started");
                return false;
            }
            running = isClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            running = isServer = isClient = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
