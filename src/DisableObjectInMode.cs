using UnityEngine;
using Settings;

/// <summary>
/// Deactivates its object when the current level's game mode is in the gameMode list, checked in
/// Awake and on each OnEnable; it never reactivates the object.
/// </summary>
public class DisableObjectInMode : MonoBehaviour 
{
    public GameMode[] gameMode;
	void Awake () 
	{
		SetObjectState();
    }

    void OnEnable()
    {
        SetObjectState(); 
    }
    void SetObjectState()
    {
        for (int i = 0; i < gameMode.Length; i++)
        {
            if (GameSettings.Instance.levelSettings.GameMode == gameMode[i])
            {
                gameObject.SetActive(false);
                break;
            }
        }
    }
}
