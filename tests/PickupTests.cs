/*
 * Checks pickups and hazards during a run. Coins raise the sound's pitch and send a burst toward
 * the counter. A circle breaks into five coins. The rainbow coin grants the power-up that is not
 * already active. Jelly stands in for the lava for a while. The shield absorbs one hit, and lava
 * sets the player on fire and then kills.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each one starts after the base launch with a
    /// run under way and the player moved forward.
    /// </summary>
    public PickupTests()
    {
        Play();
        Run("fly 20 0 1");
    }

    [Fact]
    public void CoinsCountWithRisingPitchAndTheirBurstFliesToTheCounter()
    {
        Run("touch Coin");
        AudioSource coinSound = Player.GetComponent<AudioSource>();
        // Pitch rises by 0.2 per coin in quick succession: 0.2 for the first coin and 0.4 for the
        // second.
        Assert.Equal(("1", 0.2f), (Text("Current Coins"), coinSound.pitch));
        GameObject burst = Find("Coin Burst");
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1];
        burst.GetComponent<ParticleSystem>().GetParticles(particles);
        Vector3 counter = Find("Current Coins").transform.position;
        // The particle lies closer to the counter than the burst's origin, so it is moving toward
        // the counter.
        Assert.True(Vector3.Distance(particles[0].position, counter) < Vector3.Distance(burst.transform.position, counter));
        Run("touch Coin");
        Assert.Equal(("2", 0.4f), (Text("Current Coins"), coinSound.pitch));

        Run("wait 1.1");
        Assert.True(burst == null);
        Run("fly 20 0 1", "touch Coin");
        // After the gap the count keeps rising to 3, but the pitch starts again at 0.2.
        Assert.Equal(("3", 0.2f), (Text("Current Coins"), coinSound.pitch));
    }

    [Fact]
    public void BreakingACircleSpawnsABankOfCoinsAndShakesTheCamera()
    {
        GameObject circle = Find("Circle");
        Run("touch Circle");
        Assert.Equal(1, Player.circlesBroken);
        Assert.True(circle == null);
        // The bank is five coin clones at y 4.
        Assert.Equal(5, Commands.Named("Coin(Clone)").Count(g => g.transform.position.y == 4));
        Assert.NotNull(Find("Break Burst"));
        Assert.NotEqual(new Vector3(0, 0, 0), GameManager.Instance.GameCamera.transform.localPosition);
    }

    [Fact]
    public void TheRainbowCoinGivesThePowerUpThatIsNotActiveAndNothingWhenBothAre()
    {
        Player.ActivateShield();
        Run("touch Rainbow");
        // With the shield already active, the rainbow gives jelly.
        Assert.Equal(1, Player.SpecialPickUps);
        Assert.True(GameManager.Instance.jelly.jellyCollider.enabled);

        Run("touch Rainbow");
        Assert.True(Player.shieldActive);
        // With both power-ups active, nothing new is given, yet SpecialPickUps still counts the
        // pickup.
        Assert.Equal(2, Player.SpecialPickUps);
    }

    [Fact]
    public void JellyReplacesTheLavaForAWhileAndBouncesThePlayer()
    {
        JellyPowerUp jelly = GameManager.Instance.jelly;
        Player.ActivateShield();
        Run("touch Rainbow", "wait 0.6");
        Assert.False(jelly.lava.activeSelf || jelly.splashEffect.activeSelf);
        // After 0.6 s the lava and splash are hidden, and the jelly's green channel is above 0.85.
        Assert.True(jelly.jellyRenderer.color.g > 0.85f);

        Run("press", "touch Jelly");
        Assert.Equal((10f, 1), (Player.rb2D.velocity.y, Player.bounceOnJelly));
        // The bounce sets an upward speed of 10 and drops the web's hinge.
        Assert.False(Player.GetComponent<HingeJoint2D>().enabled);

        Run("wait 5");
        Assert.Equal(0.4f, jelly.jellyRenderer.color.g);
        // About 5.6 s in, the jelly has faded to a green of 0.4, but the lava is still hidden.
        Assert.False(jelly.lava.activeSelf);
        Run("wait 3");
        // By about 8.6 s the lava and splash are back, and the jelly no longer collides.
        Assert.True(jelly.lava.activeSelf && jelly.splashEffect.activeSelf && !jelly.jellyCollider.enabled);
    }

    [Fact]
    public void TheShieldTakesOneHitInSlowMotion()
    {
        Player.ActivateShield();
        Run("touch Spikes");
        Assert.True(Player.isActiveAndEnabled);
        Assert.False(Player.shieldActive || Player.shieldEffect.activeSelf);
        Assert.NotNull(Find("Shield Break"));
        // The hit slows time below 1.
        Assert.True(Time.timeScale < 1);

        Run("wait 3");
        Assert.Null(Find("Shield Break"));
        Die();
        Assert.False(Player.isActiveAndEnabled);
    }

    [Fact]
    public void LavaSetsThePlayerOnFireAndKills()
    {
        AudioLowPassFilter filter = GameServices.Instance.bgmLowPassFilter;
        Run("touch Lava Surface", "wait 1");
        Assert.True(Player.fireEffect.isPlaying);
        // Both counters read about the one second waited.
        Assert.InRange(Player.inLava, 1, 1.05f);
        Assert.InRange(Player.onFire, 1, 1.05f);
        // The background music's low-pass cutoff drops below 1000 while the player is in the lava.
        Assert.True(filter.cutoffFrequency < 1000);
        // The splash appears at the player's x, at y -5 and z -1.
        Assert.Equal(new Vector3(Player.transform.position.x, -5, -1), Find("Splash").transform.position);

        Run("leave Lava Surface", "wait 2.9");
        Assert.True(Player.fireEffect.isPlaying);
        Run("wait 0.2");
        // The fire outlives leaving the lava by between 2.9 and 3.1 s.
        Assert.False(Player.fireEffect.isPlaying);

        Run("fly 0 -8 1");
        // The lava's sound is louder than 0.4 once the player is near it.
        Assert.True(Find("Lava").GetComponent<AudioSource>().volume > 0.4f);
        Run("touch Lava");
        Assert.False(Player.isActiveAndEnabled);
    }
}
