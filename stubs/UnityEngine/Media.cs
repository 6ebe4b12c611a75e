// Stand-in for Unity's rendering, audio and JSON: Renderer, Material, Texture, AudioClip, AudioSource, CanvasGroup, JsonUtility. Nothing is drawn or heard.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        double playingUntil;

        public bool isPlaying => Engine.time < playingUntil;

        public void Play() => playingUntil = Engine.time + (clip == null ? 0 : clip.length);

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the clip at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip oneShot, Vector3 position)
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    /// <summary>Reads and writes public fields only, never properties.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
