// Stand-in for Unity's Screen (UnityEngine): a fixed-size screen (1280x720 unless SetResolution changes it).
namespace UnityEngine
{
    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;

        public static int width { get { return s_Width; } }

        public static int height { get { return s_Height; } }

        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }
}
