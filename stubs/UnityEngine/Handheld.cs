// Stand-in for Unity's Handheld (UnityEngine): the phone's vibration motor, which a desktop does not have.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
