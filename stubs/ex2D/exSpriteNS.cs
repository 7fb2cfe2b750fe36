// Stand-in for the namespace of the ex2D library's sprite scripts, which the game imports
// (UnlockLevel.cs). This copy of ex2D declares its classes globally, so the namespace holds none.
namespace exSpriteNS
{
}
