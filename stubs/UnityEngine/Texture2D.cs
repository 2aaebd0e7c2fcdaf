// Stand-in for Unity's Texture2D (UnityEngine): an image that holds its size and pixels; LoadImage reads the size of a PNG or
// JPEG, its pixels stay blank; ReadPixels/Apply do nothing (no renderer).
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // takes the size of the PNG or JPEG image in data; false when data is neither
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize.Read(data, out w, out h)) return false;
            m_Width = w;
            m_Height = h;
            m_Pixels = null;
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels()[y * m_Width + x] = color;
        }

        // the pixel at (x, y), coordinates clamped to the image
        public Color GetPixel(int x, int y)
        {
            if (m_Width <= 0 || m_Height <= 0) return new Color(0f, 0f, 0f, 0f);
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels()[y * m_Width + x];
        }

        Color[] Pixels()
        {
            if (m_Pixels == null) m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
            return m_Pixels;
        }

        public void Apply() { }

        public void ReadPixels(Rect source, int destX, int destY) { }

        // no encoder here: an empty image file
        public byte[] EncodeToJPG() { return new byte[0]; }
    }
}
