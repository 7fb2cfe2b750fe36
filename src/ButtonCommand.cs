using UnityEngine;

/// <summary>
/// Base of the actions a Button runs: releasing the button (ButtonUp) presses the command, which
/// calls HandlePressed. A command that needs the raw release overrides HandleButtonUp.
/// </summary>
[RequireComponent(typeof(Button))]
public abstract class ButtonCommand : MonoBehaviour
{
    private Button commandButton;

    protected virtual void Awake()
    {
        commandButton = GetComponent<Button>();
        if (commandButton != null)
        {
            commandButton.ButtonUp += HandleButtonUp;
        }
    }

    protected virtual void OnDestroy()
    {
        if (commandButton != null)
        {
            commandButton.ButtonUp -= HandleButtonUp;
        }
    }

    /// <summary>
    /// A ButtonConditionAsync on the button holds the press until the condition is fulfilled.
    /// </summary>
    protected virtual void HandleButtonUp(Button button)
    {
        ButtonConditionAsync condition = GetComponent<ButtonConditionAsync>();
        if (condition != null)
            condition.RunWhenFullfiled(() => HandlePressed(button));
        else
            HandlePressed(button);
    }

    /// <summary>
    /// The command's action; the base has none of its own.
    /// </summary>
    protected virtual void HandlePressed(Button button)
    {
    }
}
