// Stand-in for Unity's asset types: blank placeholders (no pixels, no sound) that keep their names.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text => Encoding.UTF8.GetString(data);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Nothing is rendered, so the screen reads as transparent black.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        // A real PNG of the texture's (blank) pixels: 8-bit RGBA, one zlib stream.
        public byte[] EncodeToPNG()
        {
            // Always zero, so the PNG is transparent black; Unity encodes the texture's actual
            // pixels.
            var raw = new byte[(width * 4 + 1) * height];
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(ms, "IHDR", BE(width).Concat(BE(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1)); }
            s.Write(BE(data.Length)); s.Write(body); s.Write(BE((int)~crc));
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
        /// <summary>
        /// Pivot and pixels per unit are ignored here; Unity stores both on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public class Material : Object { public Shader shader { get; set; } }

    public class Font : Object { }
    public class AudioClip : Object { }

    internal static class Assets
    {
        internal static Object Blank(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            if (o is Sprite s) s.texture = new Texture2D { name = name };
            return o;
        }
    }
}
