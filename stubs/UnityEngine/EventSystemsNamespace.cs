// The engine's UnityEngine.EventSystems namespace, which scripts name in using lines even when they
// use none of its types (a namespace exists in an assembly only through a type in it). The event
// system's own types are declared with its stand-in.
namespace UnityEngine.EventSystems
{
    internal static class EventSystemsNamespace
    {
    }
}
