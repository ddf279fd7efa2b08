// Stand-in for UnityEngine's assets (Texture, Texture2D, Sprite, AudioClip, AnimationClip,
// RuntimeAnimatorController, Material, TextAsset, ScriptableObject) and Resources: blank
// placeholders carrying a name; no pixels, sound or shading exist here.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>Takes the image data; a PNG's header gives the texture its size.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }

        // No GPU copy or compressed form exists here: the texture is already as applied.
        public void Apply() { }
        public void Compress(bool highQuality) { }
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite(texture.name) { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AnimationClip : Object
    {
        /// <summary>Seconds; the scene sets it as the clip's length.</summary>
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Material : Object
    {
        public Material() { }
        public Material(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        /// <summary>Makes the asset and sends it Awake and OnEnable, as Unity does when one loads.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            foreach (string message in new[] { "Awake", "OnEnable" })
                typeof(T).GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(asset, null);
            return asset;
        }
    }

    public static class Resources
    {
        /// <summary>A text file (.txt, .json, .bytes) under Resources beside the program gives a
        /// TextAsset; a Sprite or Texture2D is a blank placeholder named after the path's last part.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string name = Path.GetFileName(path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = name };
                }
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite(name);
            if (typeof(T) == typeof(Texture2D)) return (T)(Object)new Texture2D(1, 1) { name = name };
            return null;
        }
    }
}
