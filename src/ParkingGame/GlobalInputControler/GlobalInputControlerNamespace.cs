// The game's input namespace, named by ShopButtonStateChangeWithIAP's using line; no type of it is
// used here.
namespace ParkingGame.GlobalInputControler
{
}
