// Stand-in for the namespace UnityEngine.EventSystems: imported by one script, nothing in it is used; a namespace
// of a referenced assembly needs one type to satisfy the using directive.
namespace UnityEngine.EventSystems
{
    internal static class NamespacePlaceholder { }
}
