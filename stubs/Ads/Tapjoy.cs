// Stand-in for the Tapjoy offer-wall SDK's namespace; the game uses nothing from it.
namespace Tapjoy
{
}
