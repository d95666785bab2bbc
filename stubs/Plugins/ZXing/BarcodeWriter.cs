// Stand-in for the Unity build of ZXing.Net's BarcodeWriter (namespace ZXing), which writes a
// barcode as Color32 pixels. The encoding is the real ZXing.Net package's; only the renderer to
// Color32[] is written here, headless.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    /// <summary>Encodes text (Format, Options as in ZXing.Net) into Color32 pixels.</summary>
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }
}

namespace ZXing.Rendering
{
    /// <summary>Turns a BitMatrix into Color32 pixels, one per module cell of the matrix, in the
    /// row order of Unity's Texture2D.SetPixels32 (bottom row first), so the code stands
    /// upright: set cells Foreground (black), the rest Background (white).</summary>
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        static readonly Color32 Foreground = new Color32(0, 0, 0, 255);
        static readonly Color32 Background = new Color32(255, 255, 255, 255);

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            var pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                    pixels[row + x] = matrix[x, y] ? Foreground : Background;
            }
            return pixels;
        }
    }
}
