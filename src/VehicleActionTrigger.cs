/*
 * Base class for trigger volumes that react to colliders on the "Vehicle" layer and reset
 * themselves on GameManager's GameRestart event. If GameManager has no instance yet during Awake,
 * the subscription waits for InstanceInit. Subclasses supply the enter, exit and reset behaviour.
 */
using ParkingGame.Gameplay;
using UnityEngine;

public abstract class VehicleActionTrigger : MonoBehaviour
{
    private int vehicleLayer;

    private void Awake()
    {
        vehicleLayer = LayerMask.NameToLayer("Vehicle");

        if (GameManager.Instance == null)
            GameManager.InstanceInit += HandleInstanceInit;
        else
            AttachEventHandlers();
    }

    private void OnDestroy()
    {
        GameManager.InstanceInit -= HandleInstanceInit;
        DetachEventHandlers();
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == vehicleLayer)
            VehicleEnteredTrigger(collider);
    }

    protected virtual void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer == vehicleLayer)
            VehicleExitedTrigger(collider);
    }

    #region event handlers

    private void AttachEventHandlers()
    {
        GameManager.Instance.GameRestart += HandleGameRestart;
    }

    private void HandleInstanceInit()
    {
        // Unsubscribes itself so the restart handler is attached only once.
        GameManager.InstanceInit -= HandleInstanceInit;
        AttachEventHandlers();
    }

    private void DetachEventHandlers()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameRestart -= HandleGameRestart;
        }
    }

    private void HandleGameRestart()
    {
        // Unity's overloaded comparison makes a destroyed component equal null, so a restart
        // raised after destruction does nothing.
        if (this != null)
            ResetTriggerState();
    }

    #endregion

    protected abstract void ResetTriggerState();
    protected abstract void VehicleEnteredTrigger(Collider collider);
    protected abstract void VehicleExitedTrigger(Collider collider);
}
