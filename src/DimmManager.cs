/*
 * Drives screen dimmers from menu and rate-prompt events. Each opened menu whose name is listed in
 * dimmMenus turns on the Dimmer registered for its layer. Closing that menu turns the dimmer off
 * unless the popup left on top uses the same layer. Touch blocking on DragObserver is
 * reference-counted across the overloads that take blockTouches, and completion events from every
 * registered Dimmer are raised again as DimmerEnabled and DimmerDisabled.
 */
using UnityEngine;
using System.Linq;

public class DimmManager : MonoBehaviour
{
    public DimmedMenu[] dimmMenus;
    public DimmerSetup[] dimmers;
    public event System.Action DimmerEnabled;

    /// <summary>
    /// True while this manager holds DragObserver.BlockTouches on, so OnDestroy can release it.
    /// </summary>
    bool isBlockingTouches;

    /// <summary>
    /// Count of outstanding blocking EnableDimm calls. The block is set when the count goes from 0
    /// to 1 and cleared when it goes from 1 to 0, so enable and disable calls must be paired.
    /// </summary>
    int blockedTouches;

    protected void OnDimmerEnabled()
    {
        if (DimmerEnabled != null)
        {
            DimmerEnabled();
        }
    }

    [System.Serializable]
    public class DimmedMenu
    {
        public string menuName;
        public DimmLayer dimmerLayer;
    }

    [System.Serializable]
    public class DimmerSetup
    {
        public DimmLayer dimmLayer;
        public Dimmer dimmer;
    }

    void Awake()
    {
        // MenuManager.Instance is used directly here, so it must exist before this Awake runs.
        MenuManager.Instance.MenuOpen += HandleMenuOpen;
        MenuManager.Instance.MenuClose += HandleMenuClose;

        for (int i = 0; i < dimmers.Length; i++)
        {
            // Null entries, or entries without a dimmer, are skipped.
            if (dimmers[i] != null && dimmers[i].dimmer != null)
            {
                dimmers[i].dimmer.DimmerEnabled += HandleDimmerEnabled;
                dimmers[i].dimmer.DimmerDisabled += HandleDimmerDisabled;
            }
        }
        PluginManager.RateThisAppWasOpenEvent += HandleRateThisAppOpenEvent;
        PluginManager.RateThisAppSuccessEvent += HandleRateThisAppSuccessEvent;
        PluginManager.RateThisAppFailEvent += HandleRateThisAppFailEvent;
    }


    void OnDestroy()
    {
        MenuManager.Instance.MenuOpen -= HandleMenuOpen;
        MenuManager.Instance.MenuClose -= HandleMenuClose;

        for (int i = 0; i < dimmers.Length; i++)
        {
            if (dimmers[i] != null && dimmers[i].dimmer != null)
            {
                dimmers[i].dimmer.DimmerEnabled -= HandleDimmerEnabled;
                dimmers[i].dimmer.DimmerDisabled -= HandleDimmerDisabled;
            }
        }
        if (isBlockingTouches)
        {
            DragObserver.BlockTouches = false;
            isBlockingTouches = false;
        }

        PluginManager.RateThisAppWasOpenEvent -= HandleRateThisAppOpenEvent;
        PluginManager.RateThisAppSuccessEvent -= HandleRateThisAppSuccessEvent;
        PluginManager.RateThisAppFailEvent -= HandleRateThisAppFailEvent;
    }

    void HandleRateThisAppOpenEvent()
    {
        // Passing false dims the Everything layer without blocking touches. DimmRateMe reacts to
        // the same events, and the isEnabled checks turn the second call into a no-op.
        EnableDimm(false, DimmLayer.Everything);
    }
    void HandleRateThisAppFailEvent()
    {
        DisableDimm(false , DimmLayer.Everything);
    }
    void HandleRateThisAppSuccessEvent()
    {
        DisableDimm(false, DimmLayer.Everything);
    }
    void HandleMenuOpen(MenuWindow obj)
    {
        DimmedMenu foundMenu
            = dimmMenus.FirstOrDefault(x => x.menuName == obj.name);
        if (foundMenu != null)
        {
            EnableDimm(foundMenu.dimmerLayer);
        }

    }

    void HandleMenuClose(MenuWindow obj)
    {
        DimmedMenu foundMenu = dimmMenus.FirstOrDefault(x => x.menuName == obj.name);
        // Example: popups A and B both use layer X; when B closes with A as the current popup, the
        // dimmer stays on.
        if (foundMenu != null && obj.windowType == MenuWindowType.PopupWindow && MenuManager.Instance.CurrentPopupMenu != null)
        {
            DimmedMenu prevMenu = dimmMenus.FirstOrDefault(x => x.menuName == MenuManager.Instance.CurrentPopupMenu.name);
            if (prevMenu != null && prevMenu.dimmerLayer == foundMenu.dimmerLayer)
            {
                return;
            }
        }
        if (foundMenu != null)
        {
            DisableDimm(foundMenu.dimmerLayer);
        }
    }

    void HandleDimmerDisabled(Dimmer obj)
    {
        OnDimmerDisabled();
    }

    void HandleDimmerEnabled(Dimmer obj)
    {
        OnDimmerEnabled();
    }

    public void EnableDimm(DimmLayer dimmLayer)
    {
        // The first setup for the layer wins; a layer with no setup is ignored.
        DimmerSetup foundDimmer = dimmers.FirstOrDefault(x => x.dimmLayer == dimmLayer);
        // Skipping an already enabled dimmer avoids restarting its fade.
        if (foundDimmer != null && !foundDimmer.dimmer.isEnabled)
        {
            foundDimmer.dimmer.EnableDimm();
        }
    }

    public void EnableDimm(bool blockTouches, DimmLayer dimmLayer)
    {
        if (blockTouches)
        {
            if (blockedTouches == 0)
            {
                DragObserver.BlockTouches = true;
                isBlockingTouches = true;
            }
            blockedTouches++;
        }
        EnableDimm(dimmLayer); 
    }

    public void DisableDimm(DimmLayer dimmLayer)
    {
        DimmerSetup foundDimmer = dimmers.FirstOrDefault(x => x.dimmLayer == dimmLayer);
        if (foundDimmer != null && foundDimmer.dimmer.isEnabled)
        {
            foundDimmer.dimmer.DisableDimm();
        }

    }

    public void DisableDimm(bool blockTouches, DimmLayer dimmLayer)
    {
        if (blockTouches)
        {
            blockedTouches--;
            if (blockedTouches == 0)
            {
                DragObserver.BlockTouches = false;
                isBlockingTouches = false;
            }
        }
        DisableDimm(dimmLayer);
    }

    /// <summary>
    /// Raised whenever any registered dimmer finishes fading out.
    /// </summary>
    public event System.Action DimmerDisabled;

    protected void OnDimmerDisabled()
    {
        if (DimmerDisabled != null)
        {
            DimmerDisabled();
        }
    }

    private static DimmManager instance;

    public static DimmManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Searched for once and cached; if none exists it returns null and searches again
                // on the next access.
                instance = FindObjectOfType(typeof(DimmManager)) as DimmManager;
            }
            return instance;
        }
    }
}
