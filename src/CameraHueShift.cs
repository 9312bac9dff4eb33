/*
 * Shifts the hue of a SimpleLUT colour grade as the player advances. Each time the cleared
 * distance passes the next changeIntreval threshold, a coroutine adds 45 degrees of hue over two
 * seconds. When the distance drops to zero or below, the threshold resets and another coroutine
 * eases the hue back to 0. prevDistance holds the next threshold, so each crossing starts one
 * shift.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.SimpleLUT;
public class CameraHueShift : MonoBehaviour
{
    private SimpleLUT SL;
    /// <summary>
    /// This is the next distance threshold. It starts at changeIntreval and advances by that amount
    /// on every hue shift.
    /// </summary>
    private float prevDistance;
    public float changeIntreval = 200;
    private float duration = 2;
    // Start is called before the first frame update
    void Start()
    {
        SL = GetComponent<SimpleLUT>();
        prevDistance = changeIntreval;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, with an interval of 200, passing 200 starts a shift and moves the threshold
        // to 400.
        if (GameManager.Instance.player.distanceCleared > prevDistance)
        {
            prevDistance += changeIntreval;
            StartCoroutine(ChangeColor());           
        }

        if(GameManager.Instance.player.distanceCleared <= 0)
        {
            prevDistance = changeIntreval;
            StartCoroutine(ResetColor());
        }
    }

    IEnumerator ChangeColor()
    {
        float prevHUE = SL.Hue;
        
        // f runs from 0 to 1 over duration seconds, so the hue becomes prevHUE plus up to 45. It
        // is set to 0 whenever it reaches 360.
        for (float f = 0; f <= 1; f += Time.deltaTime / duration)
        {
            SL.Hue = prevHUE + (f * 45);
            if (SL.Hue >= 360)
            {
                SL.Hue = 0;
            }
            yield return null;
        }
    }

    IEnumerator ResetColor()
    {
        float prevHUE = SL.Hue; 

        for (float f = 0; f <= 1; f += Time.deltaTime / duration)
        {
            // The hue eases linearly from its current value to 0 over duration seconds.
            SL.Hue = Mathf.Lerp(prevHUE, 0, f);
            yield return null;
        }
    }

}
