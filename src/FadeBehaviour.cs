/*
 * Runs one alpha fade on a CanvasGroup or SpriteRenderer as a coroutine, then destroys this
 * component. Both paths follow the same steps. They record the starting alpha, wait the optional
 * delay, and lerp toward the target over duration seconds. Then they set the exact target, invoke
 * the callback, and remove the component. ExtensionMethods.FadeAlphaTo adds a fresh instance for
 * each fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FadeBehaviour : MonoBehaviour
{
    public void FadeTo(CanvasGroup canvasGroup, float targetAlpha, float duration, float delay, Action callback)
    {
        StartCoroutine(C_FadeTo(canvasGroup, targetAlpha, duration, delay, callback));
    }

    IEnumerator C_FadeTo(CanvasGroup canvasGroup, float targetAlpha, float duration, float delay, Action callback)
    {
        // The start alpha is captured before the delay, so any change made during the delay is
        // overwritten once the fade begins.
        float currentAlpha = canvasGroup.alpha;

        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // A zero or negative duration skips the loop and jumps straight to the target.
        if (duration > 0)
        {
            // The null check ends the loop early if the group is destroyed mid-fade.
            for (float f = 0; f <= 1 && canvasGroup != null; f += Time.deltaTime / duration)
            {
                canvasGroup.alpha = Mathf.Lerp(currentAlpha, targetAlpha, f);

                yield return null;
            }
        }

        // The last loop step can stop below f = 1, so the exact target is set here.
        canvasGroup.alpha = targetAlpha;

        if (callback != null)
            callback();

        // Destroys only this component, not the GameObject it sits on.
        Destroy(this);
    }

    public void FadeTo(SpriteRenderer spriteRenderer, float targetAlpha, float duration, float delay, Action callback)
    {
        StartCoroutine(C_FadeTo(spriteRenderer, targetAlpha, duration, delay, callback));
    }

    IEnumerator C_FadeTo(SpriteRenderer spriteRenderer, float targetAlpha, float duration, float delay, Action callback)
    {
        float currentAlpha = spriteRenderer.color.a;

        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        if (duration > 0)
        {
            for (float f = 0; f <= 1 && spriteRenderer != null; f += Time.deltaTime / duration)
            {
                // Only alpha changes. RGB is reread every frame, so colour changes made elsewhere
                // during the fade are kept.
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(currentAlpha, targetAlpha, f));
                yield return null;
            }
        }

        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, targetAlpha);

        if (callback != null)
            callback();

        Destroy(this);
    }
}
