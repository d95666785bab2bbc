// Stand-in for UNet's matchmaking namespace (UnityEngine.Networking.Match): the scripts import it but
// use nothing of it, so it only holds the namespace.
namespace UnityEngine.Networking.Match
{
    internal static class MatchNamespace
    {
    }
}
