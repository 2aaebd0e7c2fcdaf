// Stand-in for Unity's Texture (UnityEngine): an image placeholder that holds its size.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }
    }
}
