// Stand-in for the Metrica analytics SDK's namespace; the game uses nothing from it.
namespace Metrica
{
}
