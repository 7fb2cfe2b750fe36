using UnityEngine;

/// <summary>
/// The car's controller on a touch screen: the steering comes from the steering control of the
/// chosen steering setup (turned the other way while PlayerInput reverses steering) and the brake is on
/// while the brake button is held. The target gear is the automatic gear until the player moves the
/// setup's gear stick, then the stick's (reverse or forward).
/// </summary>
public class TouchScreenCarController : CarController
{
    public int targetReverseValue = 0;
    public int targetForwardValue = 1;
    public int targetAutomaticValue = -1;

    public int inputTargetGear = -1;

    private InputControll steeringControl;
    private GearStick gearStick;
    private int gearStickState;
    private Drivetrain drivetrain;
    private bool brakeHeld;

    private void Start()
    {
        drivetrain = GetComponent<Drivetrain>();
        if (SteeringOptionsManager.Instance != null)
        {
            GameObject steeringSetup = SteeringOptionsManager.Instance.CurrentSteeringSetupObject;
            steeringControl = steeringSetup.GetComponentInChildren<InputControll>();
            gearStick = steeringSetup.GetComponentInChildren<GearStick>();
        }
        if (gearStick != null)
        {
            gearStickState = gearStick.State;
        }
        BreakButton.TouchDownEvent += HandleBreakButton;
    }

    private void OnDestroy()
    {
        BreakButton.TouchDownEvent -= HandleBreakButton;
    }

    private void HandleBreakButton(bool touchDown)
    {
        brakeHeld = touchDown;
    }

    private void Update()
    {
        float steer = steeringControl != null ? steeringControl.Value : 0f;
        if (PlayerInput.Instance != null && PlayerInput.Instance.ReverseSteering)
        {
            steer = -steer;
        }
        steering = steer;
        brake = brakeHeld ? 1f : 0f;

        if (gearStick != null && gearStick.State != gearStickState)
        {
            gearStickState = gearStick.State;
            inputTargetGear = gearStickState == 0 ? targetReverseValue : targetForwardValue;
            if (drivetrain != null)
            {
                drivetrain.gear = inputTargetGear == targetReverseValue ? drivetrain.firstReverse : drivetrain.neutral + 1;
            }
        }
    }
}
