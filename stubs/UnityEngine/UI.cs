// Stand-in for Unity's UI and scene management, not the engine itself: only what the game's
// scripts, the host and the tests call. See shared/DESIGN.md.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        private float m_Value;
        public float minValue, maxValue = 1f;

        /// <summary>Clamped to minValue..maxValue.</summary>
        public float value { get => m_Value; set => m_Value = Math.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: lays out the named scene.</summary>
        public static Action<string> sceneLoader;

        /// <summary>Ends every object but those kept by DontDestroyOnLoad, then has the host lay out the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Object.Destroy(g);
            sceneLoader?.Invoke(sceneName);
        }
    }
}
