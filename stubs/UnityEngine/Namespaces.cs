// Stand-in for the UnityEngine.Networking and UnityEngine.Rendering namespaces, which files import but don't use.
namespace UnityEngine.Networking { internal static class NetworkingNamespace { } }
namespace UnityEngine.Rendering { internal static class RenderingNamespace { } }
