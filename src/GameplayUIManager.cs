/*
 * Shows the live distance as the player's x position clamped at zero, and the best distance stored
 * under the highscore PlayerPrefs key. SubmitHighScore keeps the larger of the current and stored
 * values and refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayUIManager : MonoBehaviour
{
    public Text collectedCoinsTXT;
    public Text DistanceTXT;
    public Text HighScoreDistanceTXT;
    public Counter counter;
    // Start is called before the first frame update
    void Start()
    {
        // At start the best value is shown with default float formatting, not the fixed format
        // that SubmitHighScore uses.
        HighScoreDistanceTXT.text = string.Format("BEST: {0}M", PlayerPrefs.GetFloat("highscore"));
    }

    // Update is called once per frame
    void Update()
    {
        // For example, x = 12.3 shows as 0012.30M, and a negative x shows 0000.00M.
        DistanceTXT.text = CurrentScore().ToString("0000.00") + "M";
    }

    float CurrentScore()
    {
        return Mathf.Clamp(GameManager.Instance.player.transform.position.x, 0, float.MaxValue);
    }

    public void SubmitHighScore()
    {
        // Stored only if larger, so a worse run leaves the record unchanged.
        PlayerPrefs.SetFloat("highscore", Mathf.Max(CurrentScore(), PlayerPrefs.GetFloat("highscore")));
        HighScoreDistanceTXT.text = string.Format("BEST: {0}M", PlayerPrefs.GetFloat("highscore").ToString("0000.00"));
    }
}
