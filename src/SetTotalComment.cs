using ParkingGame.Gameplay;
using UnityEngine;
using UnityEngine.UI;
public class SetTotalComment : MonoBehaviour
{
    TotalComments conditionalText;

    private Label Label
    {
        get
        {
            // Caches the sibling Label on first access, so an Inspector assignment takes
            // precedence.
            if (label == null)
            {
                label = GetComponent<Label>();
            }
            return label;
        }
    }

    public Label label;
    // Start is called before the first frame update
    void Start()
    {
        conditionalText = GetComponent<TotalComments>();

        // Subscribed in Start, so a GameFinished raised before this object's first frame is
        // missed.
        GameManager.Instance.GameFinished += HandleGameFinished;
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }
    }

    private void HandleGameFinished()
    {
        Label.Text = conditionalText.GetText(GameManager.Instance.Score.finalScore, GameManager.Instance.Score.StarCount);
    }
}
