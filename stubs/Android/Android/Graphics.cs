// Stand-in for the Android platform (Android.Graphics, Android.Graphics.Drawables): not a rebuilt Android, just
// enough for Sellatix's Droid code to run. Drawables and typefaces also say where they came from (Source,
// AssetPath), which is how the console host shows them.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color White => new Color(255, 255, 255);
    }

    public class Paint : Java.Lang.Object
    {
    }

    public class Path : Java.Lang.Object
    {
        public enum Direction
        {
            Cw,
            Ccw,
        }

        readonly List<(float x, float y, float radius, Direction dir)> circles = new List<(float, float, float, Direction)>();

        public bool IsEmpty => circles.Count == 0;

        public void AddCircle(float x, float y, float radius, Direction dir) => circles.Add((x, y, radius, dir));
    }

    /// <summary>What a view draws on; here it only keeps the clip that drawing code sets.</summary>
    public class Canvas : Java.Lang.Object
    {
        readonly Stack<int> saved = new Stack<int>();
        readonly List<Path> clips = new List<Path>();

        /// <summary>The paths clipped since the last matching Restore.</summary>
        public IReadOnlyList<Path> ClipPaths => clips;

        public int Save()
        {
            saved.Push(clips.Count);
            return saved.Count;
        }

        public void Restore()
        {
            var count = saved.Pop();
            clips.RemoveRange(count, clips.Count - count);
        }

        /// <summary>Intersects the clip with the path; false when the clip is now empty.</summary>
        public bool ClipPath(Path path)
        {
            clips.Add(path);
            return !path.IsEmpty;
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(TypefaceStyle style, string assetPath)
        {
            Style = style;
            AssetPath = assetPath;
        }

        public static Typeface Default { get; } = new Typeface(TypefaceStyle.Normal, null);

        public TypefaceStyle Style { get; }

        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

        public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;

        /// <summary>The asset file the face was read from (null for the system face).</summary>
        public string AssetPath { get; }

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(style, family?.AssetPath);

        static readonly Dictionary<string, Typeface> assetCache = new Dictionary<string, Typeface>();

        /// <summary>
        /// Reads a TrueType font from the app's assets (once per file, as Android caches asset faces); its style
        /// comes from the font's own header.
        /// </summary>
        public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path)
        {
            var key = System.IO.Path.Combine(mgr.Directory, path);
            lock (assetCache)
            {
                if (assetCache.TryGetValue(key, out var cached))
                    return cached;
            }
            var face = ReadFromAsset(mgr, path);
            lock (assetCache)
                assetCache[key] = face;
            return face;
        }

        static Typeface ReadFromAsset(Content.Res.AssetManager mgr, string path)
        {
            byte[] data;
            try
            {
                using (var stream = mgr.Open(path))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    data = memory.ToArray();
                }
            }
            catch (IOException)
            {
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            }
            return new Typeface(ReadMacStyle(data) ?? throw new Java.Lang.RuntimeException("native typeface cannot be made"), path);
        }

        /// <summary>The macStyle bits of the font's 'head' table (bit 0 bold, bit 1 italic); null if it is no font.</summary>
        static TypefaceStyle? ReadMacStyle(byte[] data)
        {
            if (data.Length < 12)
                return null;
            int tables = (data[4] << 8) | data[5];
            for (int i = 0; i < tables; i++)
            {
                int entry = 12 + i * 16;
                if (entry + 16 > data.Length)
                    return null;
                if (data[entry] == 'h' && data[entry + 1] == 'e' && data[entry + 2] == 'a' && data[entry + 3] == 'd')
                {
                    int offset = (data[entry + 8] << 24) | (data[entry + 9] << 16) | (data[entry + 10] << 8) | data[entry + 11];
                    if (offset + 46 > data.Length)
                        return null;
                    int macStyle = (data[offset + 44] << 8) | data[offset + 45];
                    return (TypefaceStyle)(macStyle & 3);
                }
            }
            return null;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, string source)
        {
            Width = width;
            Height = height;
            Source = source;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>The file or address the bitmap was decoded from.</summary>
        public string Source { get; }
    }

    /// <summary>Decodes PNG, JPEG and GIF images (their size); anything else is not an image and gives null.</summary>
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
        }

        public static Bitmap DecodeResource(Content.Res.Resources res, int id)
        {
            var file = res.GetResourceFile(id);
            return file == null ? null : Decode(File.ReadAllBytes(file), res.GetResourceEntryName(id));
        }

        internal static Bitmap Decode(byte[] d, string source)
        {
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
                return new Bitmap(BigEndian(d, 16), BigEndian(d, 20), source);
            if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
                return new Bitmap(d[6] | (d[7] << 8), d[8] | (d[9] << 8), source);
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    int marker = d[i + 1];
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return new Bitmap((d[i + 7] << 8) | d[i + 8], (d[i + 5] << 8) | d[i + 6], source);
                    i += 2 + length;
                }
            }
            return null;
        }

        static int BigEndian(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>Where the drawable came from: the resource name or the image address.</summary>
        public string Source { get; internal set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
            Source = bitmap?.Source;
        }

        public Bitmap Bitmap { get; }
    }
}
