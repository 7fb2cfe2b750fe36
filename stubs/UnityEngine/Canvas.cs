// Stand-in for UnityEngine.Canvas, the root of a UI: it draws nothing; scripts show or hide its object.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
