/*
 * Extension helpers. Each FadeAlphaTo overload attaches a new FadeBehaviour to the target's
 * GameObject, which runs the fade and then removes itself. The remaining helpers switch
 * CanvasGroup input on or off and read or set a ParticleSystem's emission.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static void FadeAlphaTo(this CanvasGroup canvasGroup, float targetAlpha, float duration = 1, float delay = 0, System.Action callback = null)
    {
        // A null group makes the call do nothing, and the callback is then never invoked.
        if (canvasGroup != null)
        {
            // Every call adds its own component, so two fades started on one object run side by
            // side.
            FadeBehaviour fader = canvasGroup.gameObject.AddComponent<FadeBehaviour>();
            fader.FadeTo(canvasGroup, targetAlpha, duration, delay, callback);
        }
    }

    public static void FadeAlphaTo(this SpriteRenderer spriteRenderer, float targetAlpha, float duration = 1, float delay = 0, System.Action callback = null)
    {
        if (spriteRenderer != null)
        {
            // Same flow as the CanvasGroup overload, using the renderer's colour alpha.
            FadeBehaviour fader = spriteRenderer.gameObject.AddComponent<FadeBehaviour>();
            fader.FadeTo(spriteRenderer, targetAlpha, duration, delay, callback);
        }
    }

    public static void EnableInteraction(this CanvasGroup canvasGroup, bool value)
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = value;
            canvasGroup.interactable = value;
        }

    }

    public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
    {
        // The emission module is a handle, so setting enabled on this local copy still applies to
        // the particle system.
        var emission = particleSystem.emission;
        emission.enabled = enabled;
    }

    public static float GetEmissionRate(this ParticleSystem particleSystem)
    {
        // constantMax is the upper value of the rate curve; for a constant rate, that is the rate
        // itself.
        return particleSystem.emission.rateOverTime.constantMax;
    }

    public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
    {
        var emission = particleSystem.emission;
        var rate = emission.rateOverTime;
        // MinMaxCurve is a value type, so the changed copy must be assigned back to rateOverTime
        // to take effect.
        rate.constantMax = emissionRate;

        emission.rateOverTime = rate;
    }
}
