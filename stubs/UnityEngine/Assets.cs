// Stand-in for Unity's asset types: Texture/Texture2D (decoded with StbImageSharp; blank 2x2 when missing),
// Sprite, Material, AudioClip and AudioSource (plays by game time; no sound).
using System;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w = 2, h = 2;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }
        Texture2D() : this(2, 2) { }

        public bool Resize(int width, int height) { w = width; h = height; pixels = new Color32[Math.Max(0, w * h)]; return true; }

        // Decodes PNG/JPEG bytes; the texture keeps its old content when they can't be read.
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// markNonReadable is ignored: the pixels stay readable here, while Unity drops its CPU
        /// copy when it is true.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                var img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                Resize(img.Width, img.Height);
                // Image rows run top-down; a texture's run bottom-up.
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        int i = ((h - 1 - y) * w + x) * 4;
                        pixels[y * w + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                    }
                return true;
            }
            catch (Exception) { return false; }
        }

        internal static Texture2D Placeholder() => new Texture2D(2, 2);
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        /// <summary>
        /// Stores nothing here; Unity sets the shader property.
        /// </summary>
        public void SetFloat(string propertyName, float value) { }
    }

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }

        // The length read from the data: a WAV header's byte rate, else a 128 kbit/s stream.
        internal static AudioClip FromBytes(string name, byte[] data, AudioType type)
        {
            var clip = new AudioClip { name = name };
            if (data == null) return clip;
            int byteRate = data.Length > 44 && type == AudioType.WAV ? BitConverter.ToInt32(data, 28) : 16000;
            clip.length = byteRate > 0 ? data.Length / (float)byteRate : 0;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);

        public void Play() { playing = clip != null; startedAt = Time.time; }

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
    }
}
