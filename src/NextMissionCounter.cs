/*
 * Shows the time left until the next local midnight, when MissionManager's date check hands out
 * new missions, as hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextMissionCounter : MonoBehaviour
{
    private Text thisText;

	// Use this for initialization
	void Start ()
    {
        thisText = GetComponent<Text>();
	}

    private void FixedUpdate()
    {
        int y = System.DateTime.Now.Year;
        int M = System.DateTime.Now.Month;
        int d = System.DateTime.Now.Day;

        // Midnight tonight minus now; at 21:30:15 this gives 02:29:45.
        System.TimeSpan t = new System.DateTime(y, M, d).AddDays(1) - System.DateTime.Now;

        thisText.text = t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
    }
}
