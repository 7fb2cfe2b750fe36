/*
 * Shows or hides this GameObject depending on whether PluginManager reports being in review. The
 * state is applied only once ApplicationInitialization is ready, either directly in Awake or later
 * through InitializedEvent, and is refreshed on each enable after that.
 */
using UnityEngine;

public class ShowElementWithRateThisAppAvailable : MonoBehaviour
{
    public bool stateWithRateThisApp = true;

    private void Awake()
    {
        // These are static events, so OnDestroy removes both handlers to keep a destroyed
        // component from staying referenced.
        PluginManager.RateThisAppSuccessEvent += HandleRateThisAppSuccessEvent;
        PluginManager.RateThisAppFailEvent += HandleRateThisAppFailEvent;

        if (ApplicationInitialization.IsInitialized)
        {
            Init();
        }
        else
        {
            ApplicationInitialization.InitializedEvent += Init;
        }
    }

    private void OnEnable()
    {
        // Before initialization an enable does nothing, leaving the state for Init to apply.
        if (ApplicationInitialization.IsInitialized)
        {
            SetState();
        }
    }

    private void OnDestroy()
    {
        PluginManager.RateThisAppSuccessEvent -= HandleRateThisAppSuccessEvent;
        PluginManager.RateThisAppFailEvent -= HandleRateThisAppFailEvent;
        ApplicationInitialization.InitializedEvent -= Init;
    }

    private void Init()
    {
        // Unsubscribing makes Init run once; the second removal in OnDestroy is then a no-op.
        ApplicationInitialization.InitializedEvent -= Init;

        SetState();
    }

    private void SetState()
    {
        // Not in review gives true, so the object's active state equals stateWithRateThisApp; in
        // review with the default true deactivates it.
        bool elementState = !PluginManager.IsInReview();

        SetState(elementState);
    }

    private void SetState(bool elementState)
    {
        if (elementState)
        {
            gameObject.SetActive(stateWithRateThisApp);
        }
        else
        {
            gameObject.SetActive(!stateWithRateThisApp);
        }
    }

    private void HandleRateThisAppFailEvent()
    {
    }

    private void HandleRateThisAppSuccessEvent()
    {
    }
}
