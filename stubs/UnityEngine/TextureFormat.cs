// Stand-in for Unity's TextureFormat (UnityEngine): the pixel format of a texture.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }
}
