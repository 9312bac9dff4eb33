// Stand-in for Unity's UI, events, audio mixer and scene manager (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.Audio, UnityEngine.SceneManagement): they hold their values and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) { calls.Add(call); }
        public void Invoke() { Array.ForEach(calls.ToArray(), call => call()); }
    }

    public class UnityEvent<T>
    {
        private readonly List<Action<T>> calls = new List<Action<T>>();

        public void AddListener(Action<T> call) { calls.Add(call); }
        public void Invoke(T value) { Array.ForEach(calls.ToArray(), call => call(value)); }
    }
}

namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text = "";
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public sealed class Slider : Behaviour
    {
        private float current;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            // Any float is stored; Unity's Slider clamps to its minValue to maxValue range, 0 to 1
            // by default.
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedParameters)
        {
            Array.ForEach(exposedParameters, name => exposed[name] = 0);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        // Builds the scene that was registered under this name at the start of the next frame.
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // mode is not passed on, so Additive loads queue just like Single ones.
            Engine.sceneQueue.Enqueue(sceneName);
        }
    }
}
