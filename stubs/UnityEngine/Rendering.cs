// Engine stand-in: rendering parts that hold state only (nothing is drawn), the camera, canvas,
// audio and the asset placeholders.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    /// <summary>Placeholder art: named, with a size, no pixels unless a Texture2D is written.</summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }

        internal static T Placeholder<T>(string name) where T : Object
        {
            Object asset;
            if (typeof(T) == typeof(Sprite)) asset = new Sprite();
            else if (typeof(T) == typeof(Font)) asset = new Font();
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip();
            else if (typeof(T) == typeof(Texture2D)) asset = new Texture2D(100, 100);
            else if (typeof(T) == typeof(Texture)) asset = new Texture { width = 100, height = 100 };
            else return null;
            asset.name = name;
            return (T)asset;
        }
    }

    public class Sprite : Object
    {
        /// <summary>A placeholder is 100 x 100 pixels at 100 pixels per unit.</summary>
        internal Vector2 worldSize = new Vector2(1, 1);
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        Color[] Pixels
        {
            get
            {
                if (pixels == null) pixels = new Color[width * height];
                return pixels;
            }
        }

        /// <summary>Nothing is drawn, so the frame read is blank (opaque black).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color[] target = Pixels;
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    target[(destY + y) * width + destX + x] = Color.black;
                }
            }
        }

        /// <summary>
        /// Unity uploads the pixels to the GPU here; this stub only makes sure the pixel array
        /// exists, so a texture never read before gets a blank buffer.
        /// </summary>
        public void Apply() { pixels = Pixels; }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }

        internal void Resize(int w, int h, Color[] colors)
        {
            width = w;
            height = h;
            pixels = colors;
        }

        /// <summary>An 8-bit RGBA PNG, rows top first.</summary>
        public byte[] EncodeToPNG()
        {
            Color[] source = Pixels;
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = source[y * width + x];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    raw.WriteByte(ToByte(c.a));
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f) { return (byte)Math.Round(Math.Max(0, Math.Min(1, f)) * 255); }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, chunk.Length - 4, (int)Crc32(chunk, 4, data.Length + 4));
            stream.Write(chunk, 0, chunk.Length);
        }

        static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }

    public static class ImageConversion
    {
        /// <summary>Reads an 8-bit RGBA, non-interlaced PNG such as EncodeToPNG writes.</summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            // Unity also decodes JPG files and PNGs of other bit depths and colour types; this
            // stub returns false for any data whose header is not 8-bit RGBA, leaving the texture
            // unchanged.
            if (data == null || data.Length < 33 || data[25] != 6 || data[24] != 8) return false;
            int w = ReadInt(data, 16);
            int h = ReadInt(data, 20);
            MemoryStream idat = new MemoryStream();
            for (int pos = 8; pos + 8 <= data.Length;)
            {
                int length = ReadInt(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IDAT") idat.Write(data, pos + 8, length);
                pos += length + 12;
            }
            idat.Position = 0;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] bytes = raw.ToArray();
            int stride = w * 4;
            byte[] previous = new byte[stride];
            Color[] colors = new Color[w * h];
            for (int row = 0; row < h; row++)
            {
                int start = row * (stride + 1);
                byte filter = bytes[start];
                byte[] line = new byte[stride];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= 4 ? line[i - 4] : 0;
                    int b = previous[i];
                    int c = i >= 4 ? previous[i - 4] : 0;
                    int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    line[i] = (byte)(bytes[start + 1 + i] + predictor);
                }
                for (int x = 0; x < w; x++)
                {
                    colors[(h - 1 - row) * w + x] = new Color(line[x * 4] / 255f, line[x * 4 + 1] / 255f, line[x * 4 + 2] / 255f, line[x * 4 + 3] / 255f);
                }
                previous = line;
            }
            tex.Resize(w, h, colors);
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int ReadInt(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial = new Material();
        [NonSerialized] Material instance;

        /// <summary>Like Unity, the first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (instance == null) instance = new Material(sharedMaterial);
                return instance;
            }
            set { instance = value; }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                // Unity's sprite bounds follow the sprite's pivot and the object's rotation; this
                // box is always centred on the transform position and axis-aligned, its size the
                // sprite or size value times the absolute lossy scale.
                Vector2 local = drawMode != SpriteDrawMode.Simple ? size : (sprite != null ? sprite.worldSize : Vector2.zero);
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(local.x * scale.x), Math.Abs(local.y * scale.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public Color color = Color.white;
        public float characterSize = 1;
        public int fontSize;
        public float lineSpacing = 1;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The enabled camera on the object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera tagged MainCamera; this takes whatever
                // object FindWithTag returns and does not check whether its Camera is enabled.
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        /// <summary>
        /// Unity applies the camera's projection and rotation; this treats every camera as
        /// orthographic and unrotated, e.g. orthographicSize 5 on a 500-pixel-high screen gives
        /// 0.02 units per pixel, and the screen centre maps to the camera's x and y.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Unity reports the clip's duration in seconds; a clip here is always 0 long.
        /// </summary>
        public float length { get { return 0; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public float volume = 1;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;

        public bool isPlaying { get { return playing && !paused; } }

        /// <summary>
        /// Nothing is heard, and unlike Unity, where a non-looping clip stops playing at its end,
        /// isPlaying stays true until Stop is called.
        /// </summary>
        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }

        /// <summary>One-shots mix over the source without changing its state.</summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
