/*
 * Shows the end-of-game currency reward. When a reward is calculated below the maximum, the label
 * counts up from its current number to the new value, and the label and double button are shown
 * while the other object is hidden. If the reward is already at its maximum, the label and double
 * button are hidden and the other object is shown. The label is reset to "0" at each game start,
 * so the count-up begins from zero.
 */
using ParkingGame.Gameplay;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class ShowCurrencyRewardAtEndScreen : MonoBehaviour {

    public GameObject go;
    public GameObject goCurrencyLabel;
    public GameObject doubleBtn;
    public Label currencyLabel;

    AddCurrencyRewardAtEndOfGame addCurrencyRewardAtEndOfGame;
    IEnumerator coroutine;

    void Awake() {
        if (AddCurrencyRewardAtEndOfGame.Instance) {
            AddCurrencyRewardAtEndOfGame.Instance.CurrencyRewardCalculated += HandLeCurrencyRewardCalculated;
        }

        if (ParkingGame.Gameplay.GameManager.Instance) {
            ParkingGame.Gameplay.GameManager.Instance.GameStarted += ResetCurrencyFont;
        }
    }

    private void ResetCurrencyFont() {
        currencyLabel.Text = "0";
    }

    void OnDestroy() {
        if (AddCurrencyRewardAtEndOfGame.Instance != null) {
            AddCurrencyRewardAtEndOfGame.Instance.CurrencyRewardCalculated -= HandLeCurrencyRewardCalculated;
        }

        if (ParkingGame.Gameplay.GameManager.Instance != null) {
            ParkingGame.Gameplay.GameManager.Instance.GameStarted -= ResetCurrencyFont;
        }
    }

    void HandLeCurrencyRewardCalculated(int value, bool alreadyMax) {
        if (!alreadyMax) {
            // The coroutine runs on EndScreen, so it must be stopped there before a new one
            // replaces it.
            if (coroutine != null) {
                EndScreen.Instance.StopCoroutine(coroutine);
            }
            int lableValue = 0;
            // NumberStyles.Number accepts thousands separators, so "1,200" gives a start of 1200;
            // an unparsable label starts at 0.
            int.TryParse(currencyLabel.Text, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out lableValue);
            UnityCallSDK.Instance.coins = value;
            coroutine = EndScreen.Instance.AnimateText(lableValue, value, currencyLabel.spriteFont, TextUtils.IntFormater, EndScreen.Instance.textAnimationTime);
            EndScreen.Instance.StartCoroutine(coroutine);
            
            goCurrencyLabel.SetActive(true);
            doubleBtn.SetActive(true);
            go.SetActive(false);
        } else {
            goCurrencyLabel.gameObject.SetActive(false);
            go.SetActive(true);
            doubleBtn.SetActive(false);
        }
    }
}
