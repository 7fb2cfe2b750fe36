using UnityEngine;

/// <summary>
/// The on-screen gear stick: State 0 is reverse, 1 is forward, and it starts forward. A press on it
/// moves it to the other position.
/// </summary>
[RequireComponent(typeof(Button))]
public class GearStick : MonoBehaviour
{
    private int state = 1;

    public int State
    {
        get { return state; }
    }

    private void Awake()
    {
        GetComponent<Button>().ButtonUp += HandleButtonUp;
    }

    private void OnDestroy()
    {
        GetComponent<Button>().ButtonUp -= HandleButtonUp;
    }

    private void HandleButtonUp(Button button)
    {
        if (state == 0)
        {
            IncreaseState();
        }
        else
        {
            DecreaseState();
        }
    }

    public void IncreaseState()
    {
        state = Mathf.Min(state + 1, 1);
    }

    public void DecreaseState()
    {
        state = Mathf.Max(state - 1, 0);
    }
}
