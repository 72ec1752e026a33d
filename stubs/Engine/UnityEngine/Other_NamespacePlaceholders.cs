// Placeholders for UnityEngine.UI, UnityEngine.Networking and UnityEngine.Events: the code imports these namespaces
// but uses nothing from them, so each holds one empty type only to make the namespace exist.
namespace UnityEngine.UI
{
    public static class NamespacePlaceholder { }
}

namespace UnityEngine.Networking
{
    public static class NamespacePlaceholder { }
}

namespace UnityEngine.Events
{
    public static class NamespacePlaceholder { }
}
