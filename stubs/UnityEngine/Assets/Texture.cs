// Stand-in for the Unity engine's Texture, Texture2D and ImageConversion: 8-bit RGBA pixels in memory, PNG in and out through BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public sealed class Texture2D : Texture
    {
        int w, h;
        Color[] pixels;   // row 0 is the bottom row; null while blank (all clear)
        int pixelsOwner;  // Instantiate copies the fields, so a copy takes its own array on first use

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture has out of range width / height (" + width + " x " + height + ")");
            w = width; h = height;
            pixelsOwner = GetInstanceID();
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }

        Color[] Pixels(bool write)
        {
            if (pixelsOwner != GetInstanceID())
            {
                if (pixels != null) pixels = (Color[])pixels.Clone();
                pixelsOwner = GetInstanceID();
            }
            if (pixels == null && write) pixels = new Color[w * h];
            return pixels;
        }

        // Coordinates outside the texture repeat, as with the default wrap mode.
        int Index(int x, int y) { return (((y % h) + h) % h) * w + (((x % w) + w) % w); }

        public Color GetPixel(int x, int y)
        {
            Color[] px = Pixels(false);
            return px == null ? Color.clear : px[Index(x, y)];
        }
        public void SetPixel(int x, int y, Color color) { Pixels(true)[Index(x, y)] = Quantize(color); }

        public Color[] GetPixels()
        {
            Color[] px = Pixels(false);
            return px == null ? new Color[w * h] : (Color[])px.Clone();
        }
        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
            if (miplevel != 0) return;
            Color[] px = Pixels(true);
            for (int i = 0; i < px.Length; i++) px[i] = Quantize(colors[i]);
        }

        /// <summary>Uploads to the graphics card in the engine; here the pixels are already where they are read.</summary>
        public void Apply() { }

        internal void Replace(int width, int height, Color[] colors)
        {
            w = width; h = height;
            pixels = colors;
            pixelsOwner = GetInstanceID();
        }

        internal static byte ToByte(float v) { return (byte)Math.Round((v < 0f ? 0f : v > 1f ? 1f : v) * 255f, MidpointRounding.AwayFromZero); }
        static Color Quantize(Color c) { return new Color(ToByte(c.r) / 255f, ToByte(c.g) / 255f, ToByte(c.b) / 255f, ToByte(c.a) / 255f); }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            int w = tex.width, h = tex.height;
            PngBuilder builder = PngBuilder.Create(w, h, true);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color c = tex.GetPixel(x, h - 1 - y);
                    builder.SetPixel(new Pixel(Texture2D.ToByte(c.r), Texture2D.ToByte(c.g), Texture2D.ToByte(c.b), Texture2D.ToByte(c.a), false), x, y);
                }
            return builder.Save();
        }

        /// <summary>Replaces the texture's size and pixels with the PNG's; false (texture unchanged) for data that is not a PNG.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            if (data == null) throw new ArgumentNullException(nameof(data));
            Png png;
            try { png = Png.Open(data); }
            catch (Exception) { return false; }
            int w = png.Width, h = png.Height;
            Color[] colors = new Color[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    colors[(h - 1 - y) * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, png.HasAlphaChannel ? p.A / 255f : 1f);
                }
            tex.Replace(w, h, colors);
            return true;
        }
    }
}
