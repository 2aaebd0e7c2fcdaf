// Stand-in for the channel SDK's Java class com.channel.sdk.ThirdPtf (the Android plug-in that ThirdPtf calls through AndroidJavaClass).
using UnityEngine;

namespace com.channel.sdk
{
    /// <summary>
    /// A desktop has no channel SDK: its init has nothing to start and is reported done at once, the way the SDK reports
    /// it, a JSON callback sent to the game's callback object (ThirdPtfCallBack_Android on the ThirdPtfMgr object). The
    /// SDK's other calls (login view, tool bar, purchase ...) have no stand-in and do nothing: no purchase is ever paid.
    /// </summary>
    public static class ThirdPtf
    {
        public static void SDKInit()
        {
            GameObject receiver = GameObject.Find("ThirdPtfMgr");
            if (receiver != null)
            {
                receiver.SendMessage("OnGameSdkCallback", "{\"callbackType\":\"InitSDK\",\"code\":0,\"data\":\"\"}", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
