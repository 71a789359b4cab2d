// Stand-in for the Prime31 plug-ins: the MonoBehaviourGUI base of their demo screens, and the P31RestKit namespace.
namespace Prime31
{
    public class MonoBehaviourGUI : UnityEngine.MonoBehaviour
    {
    }
}

namespace P31RestKit
{
    internal static class RestKit
    {
    }
}
