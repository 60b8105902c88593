// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Analytics): plain drawing,
// sound, GUI labels, text input, analytics and web requests. Nothing is drawn or played: what would
// be seen or heard is kept for the host or written to the log.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>Keeps its parameters to be read; it plays no animation.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            values[name] = value;
        }

        public bool GetBool(string name)
        {
            return values.TryGetValue(name, out bool value) && value;
        }

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.values = new Dictionary<string, bool>(values);
            return copy;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip's name goes to the log, as the sound a player would hear.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The text of this frame's label, kept for the host to print.</summary>
        public static string label;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            label = text;
        }
    }

    /// <summary>A real HTTP GET of its address; the usual http_proxy setting applies.</summary>
    public class WWW : IDisposable
    {
        Task<(string, string)> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    string body = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.Result.Item1; } }
        public string error { get { return request.Result.Item2; } }

        public void Dispose()
        {
            request.Dispose();
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Typed into by the host.</summary>
    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Writes the event's name and values to the log.</summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, object> pair in eventData)
            {
                values.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", values));
        }
    }
}
