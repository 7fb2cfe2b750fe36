using IAP;
using UnityEngine;

/// <summary>
/// The menu that sells a store item for in-game currency. It sits on its MenuWindow, so its name is
/// the menu's name.
/// </summary>
public class CurrencyIAPMenu : MonoBehaviour
{
    private static CurrencyIAPMenu instance;

    public static CurrencyIAPMenu Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(CurrencyIAPMenu)) as CurrencyIAPMenu;
            return instance;
        }
    }

    /// <summary>The item the menu offers.</summary>
    public IAPItemID ItemID { get; private set; }

    public void OpenMenu(IAPItemID itemID)
    {
        ItemID = itemID;
        MenuManager.Instance.OpenMenu(name, true);
    }
}
