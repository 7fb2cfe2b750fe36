// Stand-in for InControl's InputControlType: the controls a stand-in device has.
namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickX,
        LeftStickY,
        Action1
    }
}
