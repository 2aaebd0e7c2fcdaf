// Stand-in for the channel SDK's Java class com.channel.sdk.ThirdPtf (the Android plug-in that ThirdPtf calls through AndroidJavaClass).
using UnityEngine;

namespace com.channel.sdk
{
    /// <summary>
    /// A desktop has no channel SDK: its init has nothing to start and is reported done at once, the way the SDK reports
    /// it, a JSON callback sent to the game's callback object (ThirdPtfCallBack_Android on the ThirdPtfMgr object). A
    /// purchase is answered unpaid (there is no store to pay in). The SDK's other calls (login view, tool bar ...) have no
    /// stand-in and do nothing.
    /// </summary>
    public static class ThirdPtf
    {
        public static void SDKInit()
        {
            Callback("InitSDK", 0);
        }

        public static void Purchase(string data)
        {
            Callback("Pay", -1);
        }

        static void Callback(string type, int code)
        {
            GameObject receiver = GameObject.Find("ThirdPtfMgr");
            if (receiver != null)
            {
                receiver.SendMessage("OnGameSdkCallback", "{\"callbackType\":\"" + type + "\",\"code\":" + code + ",\"data\":\"\"}", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
