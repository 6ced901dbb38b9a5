// Working replacement of the TextureScale helper (the Unity wiki script), written from the scripts'
// calls: Bilinear(tex, newWidth, newHeight) resizes tex in place by bilinear sampling.
using UnityEngine;

public class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        if (tex == null || newWidth <= 0 || newHeight <= 0) return;

        int w = tex.width;
        int h = tex.height;
        Color[] src = tex.GetPixels();
        Color[] dst = new Color[newWidth * newHeight];

        // Corners map to corners: new pixel 0 -> old 0, new last -> old last.
        float ratioX = newWidth > 1 ? (float)(w - 1) / (newWidth - 1) : 0f;
        float ratioY = newHeight > 1 ? (float)(h - 1) / (newHeight - 1) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = (int)fy;
            if (y0 > h - 1) y0 = h - 1;
            int y1 = y0 + 1 < h ? y0 + 1 : y0;
            float ty = fy - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx;
                if (x0 > w - 1) x0 = w - 1;
                int x1 = x0 + 1 < w ? x0 + 1 : x0;
                float tx = fx - x0;
                Color bottom = Lerp(src[y0 * w + x0], src[y0 * w + x1], tx);
                Color top = Lerp(src[y1 * w + x0], src[y1 * w + x1], tx);
                dst[y * newWidth + x] = Lerp(bottom, top, ty);
            }
        }

        tex.Resize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }

    private static Color Lerp(Color a, Color b, float t)
    {
        if (t < 0f) t = 0f; else if (t > 1f) t = 1f;
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
