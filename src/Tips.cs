/*
 * Shows a random "Tip: " line in the attached Text at start and on each UpdateTip call. The tips
 * array must not be empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
    Text txt;

    public string[] tips;

    void Start()
    {
        txt = GetComponent<Text>();
        txt.text = "Tip: " + tips[Random.Range(0, tips.Length)];
    }

    void Update()
    {
        
    }

    public void UpdateTip()
    {
        txt.text = "Tip: " + tips[Random.Range(0, tips.Length)];
    }
}
