/*
 * Turns each text command into calls on the engine's input and frame loop. Execute splits the
 * line, dispatches on its first word and catches unparseable numbers or missing words, so one bad
 * line only prints the usage text. Targets are found in Engine.Objects, by exact name for buttons
 * and sliders (Control) or by name prefix for touch and find (Named). A command that acts on the
 * game ends with one or more Engine.Frame calls so the game reacts before the next line; wait,
 * swipe and fly advance many frames at sixty per second. Show and find only print state and
 * advance no frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The engine's part for input: each command line becomes input, touches or clicks, and frames go by.
public static class Commands
{
    const string Usage = "commands: click NAME | slide NAME VALUE | press | release | swipe DX DY | fly VX VY SECONDS | touch NAME | leave NAME | wait SECONDS | show | find NAME | quit";

    // Runs one command; false once the game has quit.
    public static bool Execute(string line)
    {
        // Repeated spaces give no empty words, so a double space still names the same object, and
        // a blank line is a no-op that keeps the input loop going.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // Everything after the command word, rejoined with single spaces, so names of several
        // words such as No Thanks still work.
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "click": Click(rest); break;
                // The last word is the value and the words before it the name: slide SFX 0.5 sets
                // the slider SFX to 0.5. A bare slide fails to parse its own word and is reported
                // as malformed.
                case "slide": Slide(string.Join(" ", words.Skip(1).SkipLast(1)), Number(words[words.Length - 1])); break;
                case "press": Engine.Key(true); Console.WriteLine("Space down"); Engine.Frame(); break;
                case "release": Engine.Key(false); Console.WriteLine("Space up"); Engine.Frame(); break;
                case "swipe": Swipe(Number(words[1]), Number(words[2])); break;
                case "fly": Fly(Number(words[1]), Number(words[2]), Number(words[3])); break;
                case "touch": Touch(rest, true); break;
                case "leave": Touch(rest, false); break;
                case "wait": Wait(Number(words[1])); Console.WriteLine("waited " + words[1] + " s"); break;
                case "show": Show(); break;
                case "find": Find(rest); break;
                case "quit": Engine.Quit(); return false;
                default: Console.WriteLine("unknown command '" + words[0] + "'; " + Usage); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // A non-number from float.Parse or a missing argument, such as swipe 40 with no DY,
            // ends here; other exceptions still propagate.
            Console.WriteLine("malformed line '" + line + "'; " + Usage);
        }
        return true;
    }

    /// <summary>
    /// Invariant culture, so the decimal separator is a dot whatever the machine's locale.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Ordinal, case-sensitive prefix match: Mission matches Mission 1, Mission Text 1 and Missions
    /// Menu alike.
    /// </summary>
    public static IEnumerable<GameObject> Named(string prefix)
    {
        return Engine.Objects.Where(g => g.name.StartsWith(prefix, StringComparison.Ordinal));
    }

    // The first active UI control of this type on an object of exactly this name.
    static T Control<T>(string name) where T : Component
    {
        return Engine.Objects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// Game time at sixty frames a second, rounded: wait 0.5 runs 30 frames, while wait 0.005
    /// rounds to zero frames.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame();
        }
    }

    static void Click(string name)
    {
        Button button = Control<Button>(name);
        // A missing or non-interactable button is reported and not clicked, and no frame passes.
        if (button == null || !button.interactable)
        {
            Console.WriteLine(button == null ? "no active button '" + name + "'" : "'" + name + "' can't be clicked");
            return;
        }
        Console.WriteLine("clicked " + name);
        // Calls the listeners directly, as a real click would, then one frame lets the game react.
        button.onClick.Invoke();
        Engine.Frame();
    }

    static void Slide(string name, float value)
    {
        Slider slider = Control<Slider>(name);
        if (slider == null)
        {
            Console.WriteLine("no active slider '" + name + "'");
            return;
        }
        slider.value = value;
        Console.WriteLine(name + " slid to " + value.ToString(CultureInfo.InvariantCulture));
        Engine.Frame();
    }

    // The pointer goes down at the screen's centre, is dragged over six frames and goes up.
    static void Swipe(float dx, float dy)
    {
        // The centre of the 1920x1080 screen that the stub camera maps from.
        Vector3 centre = new Vector3(960, 540, 0);
        for (int i = 0; i <= 7; i++)
        {
            // Eight frames: i from 0 to 6 keeps the pointer down and moves it a sixth of the
            // offset per step, and i = 7 lifts it at the full offset. For swipe 120 0 the x
            // positions run 960, 980, ... 1080, then up at 1080.
            Engine.Pointer(i < 7, centre + new Vector3(dx, dy, 0) * (Math.Min(i, 6) / 6f));
            Engine.Frame();
        }
        Console.WriteLine("swiped " + dx.ToString(CultureInfo.InvariantCulture) + " " + dy.ToString(CultureInfo.InvariantCulture));
    }

    // Stands in for physics: the player keeps the velocity and moves by it, frame by frame.
    static void Fly(float vx, float vy, float seconds)
    {
        // Only a player whose body is simulated counts as in play; Scenes creates it with
        // simulation off.
        Player player = Object.FindObjectOfType<Player>();
        if (player == null || !player.rb2D.simulated)
        {
            Console.WriteLine("the player is not in play");
            return;
        }
        // Frame count as in Wait; the loop also ends early once the player is no longer active and
        // enabled.
        for (int i = 0; i < Math.Round(seconds * 60) && player.isActiveAndEnabled; i++)
        {
            // Velocity is set again every frame so changes made by the game don't carry over, and
            // the position moves by velocity times timeScale/60: vx 6 at timeScale 1 moves 0.1
            // units a frame, at timeScale 0.5 only 0.05.
            player.rb2D.velocity = new Vector2(vx, vy);
            player.transform.position = player.transform.position + new Vector3(vx, vy, 0) * (Time.timeScale / 60f);
            Engine.Frame();
        }
        Console.WriteLine(player.isActiveAndEnabled ? "player at " + player.transform.position : "player died");
    }

    static void Touch(string name, bool enter)
    {
        Player player = Object.FindObjectOfType<Player>();
        // The object named Player is excluded so the player can't touch itself; the first enabled
        // collider under the prefix is used.
        Collider2D other = Named(name).Where(g => g.name != "Player").Select(g => g.GetComponent<Collider2D>()).FirstOrDefault(c => c != null && c.enabled);
        if (player == null || other == null)
        {
            Console.WriteLine(player == null ? "no player" : "nothing to touch named '" + name + "'");
            return;
        }
        Console.WriteLine((enter ? "touched " : "left ") + other.name);
        // Triggers get enter or exit messages on both sides; solid colliders get only
        // OnCollisionEnter2D, so leave on a solid object just advances a frame.
        if (other.isTrigger)
        {
            string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            player.gameObject.SendMessage(message, other);
            other.gameObject.SendMessage(message, player.GetComponent<Collider2D>());
        }
        else if (enter)
        {
            player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other.gameObject));
            other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player.gameObject));
        }
        Engine.Frame();
    }

    static void Show()
    {
        foreach (GameObject g in Engine.Objects)
        {
            foreach (Text text in g.GetComponents<Text>())
            {
                Console.WriteLine("  text " + g.name + ": " + text.text);
            }
            // Animators with no parameters set are left out.
            foreach (Animator animator in g.GetComponents<Animator>().Where(a => a.parameters.Count > 0))
            {
                Console.WriteLine("  animator " + g.name + ": " + string.Join(", ", animator.parameters.Select(p => p.Key + "=" + p.Value)));
            }
            foreach (CanvasGroup group in g.GetComponents<CanvasGroup>())
            {
                Console.WriteLine("  canvas " + g.name + ": alpha " + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
            }
            foreach (Button button in g.GetComponents<Button>().Where(b => !b.interactable))
            {
                Console.WriteLine("  button " + g.name + " can't be clicked");
            }
        }
    }

    static void Find(string prefix)
    {
        foreach (GameObject g in Named(prefix))
        {
            Console.WriteLine(g.name + " at " + g.transform.position);
            foreach (Component component in g.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                List<string> values = new List<string>();
                // Climbs from the component's own type up to, but not including, Component, taking
                // only members declared at each level so none is listed twice; properties are kept
                // only when primitive or Vector2.
                for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    values.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(f => f.Name + "=" + Format(f.GetValue(component))));
                    values.AddRange(t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .Where(p => p.PropertyType.IsPrimitive || p.PropertyType == typeof(Vector2))
                        .Select(p => p.Name + "=" + Format(p.GetValue(component))));
                }
                Console.WriteLine("  " + component.GetType().Name + " " + string.Join(", ", values));
            }
        }
    }

    /// <summary>
    /// Unity objects print by name (or null), collections only by count, and formattable values in
    /// invariant culture so floats print with a dot.
    /// </summary>
    static string Format(object value)
    {
        if (value is Object obj)
        {
            return obj == null ? "null" : obj.name;
        }
        if (value is ICollection collection)
        {
            return "[" + collection.Count + "]";
        }
        return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "null";
    }
}
