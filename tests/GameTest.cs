/*
 * Base class for the game tests. Its constructor sends Console output to a StringWriter so tests
 * can search the log, then builds a new world, clears PlayerPrefs and launches the scenes. The
 * helpers turn command strings into play steps. Dispose fails the test if the engine recorded any
 * error.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game in a fresh world with empty PlayerPrefs, as the example does.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        // Console.SetOut is process-wide, so tests running at once would mix their logs; the
        // assembly attribute above turns parallel runs off.
        Console.SetOut(output);
        Engine.NewWorld();
        // PlayerPrefs are cleared before Scenes.Launch, so the launch reads no saved state.
        PlayerPrefs.DeleteAll();
        Scenes.Launch();
    }

    public void Dispose()
    {
        // xUnit calls Dispose after each test, so engine errors fail the test that caused them.
        Assert.Empty(Engine.Errors);
    }

    protected static void Run(params string[] lines)
    {
        Array.ForEach(lines, line => Commands.Execute(line));
    }

    protected static void Relaunch()
    {
        // PlayerPrefs are not cleared here, so saved coins, missions and options carry into the
        // next launch.
        Engine.Quit();
        Engine.NewWorld();
        Scenes.Launch();
    }

    protected static GameObject Find(string name)
    {
        return Commands.Named(name).FirstOrDefault();
    }

    protected static string Text(string name)
    {
        // A name that matches no object makes Find return null, and this line then throws.
        return Find(name).GetComponent<Text>().text;
    }

    protected static T Get<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    protected static Player Player
    {
        get { return GameManager.Instance.player; }
    }

    protected static void Play()
    {
        // Waiting 3.1 s covers the countdown: PlayTests shows the body is simulated only after
        // about 3 s.
        Run("click Play", "wait 3.1");
    }

    // Relaunches with missions of these IDs saved today in slots 1 to 3.
    protected static void LaunchWithMissions(params int[] ids)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            PlayerPrefs.SetInt("Mission" + (i + 1) + "ID", ids[i]);
        }
        // With no IDs this only relaunches and keeps whatever prefs the test set before.
        PlayerPrefs.Save();
        Engine.NewWorld();
        Scenes.Launch();
    }

    protected static void Die()
    {
        // An active shield takes this hit, as PickupTests shows, so Die does not kill a shielded
        // player.
        Run("touch Spikes", "wait 0.5");
    }
}
