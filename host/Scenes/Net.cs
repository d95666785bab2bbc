// The UNet lobby manager a lobby scene holds: ActionNetManager (a NetworkLobbyManager) for one
// TypeNetworkConfig, with its NetDiscovery, the NetworkDB ports, WaitForLoadScene, the scene names
// of GestorSceneLobby, DelegateEventLobby, the lobby player prefab (Online_NetPlayerLobby), the game
// player prefab (NetObserverPlayer) and the play scene, from data/NetworkDB.json. The prefabs sit
// under an inactive holder, as assets outside the scene: their clones come out active.
using UnityEngine;

namespace Host.Scenes
{
    public static class Net
    {
        /// <summary>The manager of a lobby scene: lobbyScene is the menu scene that hosts the lobby.</summary>
        public static ActionNetManager Build(TypeNetworkConfig type, string lobbyScene)
        {
            var manager = Scenes.Build.Object<ActionNetManager>("ActionNetManager");
            var go = manager.gameObject;
            manager.TypeNet = type;
            manager.NetworkDB = go.AddComponent<NetworkDB>();
            manager.waitForLoadScene = go.AddComponent<WaitForLoadScene>();
            manager.gestorSceneLobby = go.AddComponent<GestorSceneLobby>();
            manager.gestorSceneLobby.nameSceneLobby = lobbyScene;
            manager.eventLobby = go.AddComponent<DelegateEventLobby>();
            Scenes.Build.Object<NetDiscovery>("NetDiscovery", go.transform);

            var prefabs = Scenes.Build.Child("Prefabs", go.transform);
            prefabs.SetActive(false);
            manager.lobbyPlayerPrefab = Scenes.Build.Object<Online_NetPlayerLobby>("Online_NetPlayerLobby", prefabs.transform);
            manager.gamePlayerPrefab = Heroes.GamePlayer(go.transform, prefabs.transform).gameObject;
            Data.Apply("NetworkDB", go.transform);
            return manager;
        }
    }
}
