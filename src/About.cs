using UnityEngine;

/// <summary>
/// The about panel that OpenMenuCommand shows for "GuanYu". While it is open (isOpen) menu
/// commands do nothing; a touch on the panel closes it.
/// </summary>
[RequireComponent(typeof(ObserverCollider))]
public class About : MonoBehaviour
{
    public static bool isOpen;

    private ObserverCollider observerCollider;

    void Awake()
    {
        observerCollider = GetComponent<ObserverCollider>();
        observerCollider.TouchUp += HandleTouchUp;
    }

    void OnDestroy()
    {
        observerCollider.TouchUp -= HandleTouchUp;
    }

    void OnDisable()
    {
        isOpen = false;
    }

    void HandleTouchUp(ObserverTouch touch)
    {
        gameObject.SetActive(false);
    }
}
