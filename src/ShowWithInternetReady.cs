/*
 * Sets this object's active state once in Start: when ConsentManager.Instance.IsUE() is true it
 * follows showWithInternetReady if PluginManager is ready and its negation otherwise.
 */
using UnityEngine;

public class ShowWithInternetReady : MonoBehaviour
{
    public bool showWithInternetReady;

    void Start()
    {
        SetObjectActive();
    }

    private void SetObjectActive()
    {
        if (ConsentManager.Instance.IsUE())
        {
            Debug.LogError("_A_A_" + PluginManager.IsPluginManagerReady + ":");
            if (PluginManager.IsPluginManagerReady)
            {
                Debug.LogError("_A_A_1");
                gameObject.SetActive(showWithInternetReady);
            }
            else
            {
                Debug.LogError("_A_A_2");
                gameObject.SetActive(!showWithInternetReady);
            }
        }
        else
        {
            // This branch gives the same result as the not-ready case above.
            gameObject.SetActive(!showWithInternetReady);
        }
    }
}
