// A stand-in for the Unity engine (the host), which no registry serves: its UI components and scene
// loading, as the game's scripts use them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // The host's builder for each scene in the build.
        public static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();
        public static string current { get; internal set; }

        // The scene changes at the end of the frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (builds.ContainsKey(sceneName)) Engine.next = sceneName;
            else Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
        }
    }
}
