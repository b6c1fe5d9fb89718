/*
 * Resizes a Texture2D in place by bilinear sampling. Bilinear maps each target pixel back onto the
 * source grid, blends the two neighbouring pixels across in the upper and lower rows, then blends
 * those two results down. Lerp works per channel through Mix, which rounds to the nearest byte.
 */
using UnityEngine;

namespace Common
{
    public static class TextureScale
    {
        /// <summary>
        /// Resizes the texture's pixels in place; each new pixel mixes the four source pixels
        /// around its spot by distance.
        /// </summary>
        public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
        {
            Color32[] source = tex.GetPixels32();
            int width = tex.width;
            int height = tex.height;
            Color32[] result = new Color32[newWidth * newHeight];
            // Corners map to corners. For example, width 4 to 7 gives a ratio of 3/6 = 0.5, so x =
            // 3 lands on sx 1.5, half of source column 1 and half of column 2. With a new size of
            // 1 the ratio is 0 and only column or row 0 is sampled.
            float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
            float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;

            for (int y = 0; y < newHeight; y++)
            {
                float sy = y * ratioY;
                int y0 = (int)sy;
                // The last target row lands exactly on height-1, so y0+1 would be past the end;
                // the clamp reuses that row with a weight of 0.
                int y1 = System.Math.Min(y0 + 1, height - 1);
                for (int x = 0; x < newWidth; x++)
                {
                    float sx = x * ratioX;
                    int x0 = (int)sx;
                    int x1 = System.Math.Min(x0 + 1, width - 1);
                    Color32 top = Lerp(source[y0 * width + x0], source[y0 * width + x1], sx - x0);
                    Color32 bottom = Lerp(source[y1 * width + x0], source[y1 * width + x1], sx - x0);
                    result[y * newWidth + x] = Lerp(top, bottom, sy - y0);
                }
            }

            // Resize comes first because SetPixels32 needs an array the size of the new texture;
            // Apply then uploads the pixels.
            tex.Resize(newWidth, newHeight);
            tex.SetPixels32(result);
            tex.Apply();
        }

        private static Color32 Lerp(Color32 a, Color32 b, float t)
        {
            return new Color32(Mix(a.r, b.r, t), Mix(a.g, b.g, t), Mix(a.b, b.b, t), Mix(a.a, b.a, t));
        }

        private static byte Mix(byte a, byte b, float t)
        {
            // The added 0.5 rounds instead of truncating. For example, a=10, b=13, t=0.5 gives
            // 10+1.5+0.5 = 12.
            return (byte)(a + (b - a) * t + 0.5f);
        }
    }
}
