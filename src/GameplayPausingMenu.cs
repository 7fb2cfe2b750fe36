/*
 * Pauses gameplay while one particular menu is open and resumes it afterwards through a countdown.
 * The menu is identified by this GameObject's name. Start subscribes to MenuManager's open and
 * close events, and OnDestroy removes them. On open, the prior pause state is stored, the
 * countdown is stopped and the level paused. On close, a level that was not paused before gets a
 * countdown and is unpaused when the countdown finishes or is canceled.
 */
using ParkingGame;
using UnityEngine;

/// <summary>
/// Reactivates game state (paused or not paused) after the menu is closed
/// </summary>
public class GameplayPausingMenu : MonoBehaviour
{
    private string menuName;
    public bool pauseStateBeforeMenuOpen;
    private bool applicationBeingPaused;

	void Start () {
        menuName = gameObject.name;
        MenuManager.Instance.MenuOpen += HandleMenuManagerInstanceMenuOpen;
        MenuManager.Instance.MenuClose += HandleMenuManagerInstanceMenuClose;
    }

    void OnDestroy() {
        MenuManager.Instance.MenuOpen -= HandleMenuManagerInstanceMenuOpen;
        MenuManager.Instance.MenuClose -= HandleMenuManagerInstanceMenuClose;
    }

    protected virtual void HandleMenuManagerInstanceMenuOpen(MenuWindow obj)
    {
        // Acts only on the first window in the cycle, outside the end-game screen, and not again
        // while a stored state is pending.
        if (!pauseStateBeforeMenuOpen && obj.name == menuName && MenuManager.Instance.WindowsInCycle == 0
            && ParkingGame.Gameplay.GameManager.Instance.GameState != ParkingGame.Gameplay.GameState.EndGameScreen) {
            // A running countdown means play was about to resume, so it counts as not paused, and
            // closing the menu runs the countdown again.
            pauseStateBeforeMenuOpen = ParkingGame.Gameplay.GameManager.Instance.IsPaused && !MessageManager.Instance.CountDownRunning;
            MessageManager.Instance.StopCountDown();
            ParkingGame.Gameplay.GameManager.Instance.PauseLevel(true);
        }
    }

    protected virtual void HandleMenuManagerInstanceMenuClose(MenuWindow obj)
    {
        if (ParkingGame.Gameplay.GameManager.Instance != null && ParkingGame.Gameplay.GameManager.Instance.GameState != ParkingGame.Gameplay.GameState.EndGameScreen) {
            if (MenuManager.Instance.WindowsInCycle == 0 && ParkingGame.Gameplay.GameManager.Instance.IsPaused && obj.name == menuName) {
                if (!pauseStateBeforeMenuOpen) {
                    MessageManager.Instance.CountdownFinished += HandleCountdownOver;
                    MessageManager.Instance.CountdownCanceled += HandleCountdownOver;
                    MessageManager.Instance.PlayCountDown();
                }
                // Cleared after each qualifying close so the next open records the pause state
                // afresh.
                pauseStateBeforeMenuOpen = false;
            }
        }
    }

    private void HandleCountdownOver() {
        // Both handlers are removed on either outcome, so the unpause happens once per countdown.
        MessageManager.Instance.CountdownFinished -= HandleCountdownOver;
        MessageManager.Instance.CountdownCanceled -= HandleCountdownOver;
        ParkingGame.Gameplay.GameManager.Instance.PauseLevel(false);
    }
}
