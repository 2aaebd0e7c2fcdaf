using System;
using System.Collections.Generic;
using System.Text;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Tests
{
    // Hall jobs' packets as the game server sends them: written with the client's own packet writer
    // (header, RC4 body), split off the stream and handed to NetManager as the receive loop does.
    static class HallPackets
    {
        public static void Deliver(short command, short sub, Action<BaseStructSend> body)
        {
            BaseStructSend send = new BaseStructSend(command, sub);
            body(send);
            byte[] bytes = (byte[])send.packge(null, 0).Clone();
            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, send.mPakLen, null, got);
            TSingleton<NetManager>.GetInstance().OnNotifyRemoteEvent(got[0], got[0].mCommand, got[0].mSubCommand);
        }

        // a combat server packet (main command 50), delivered the same way
        public static void DeliverCombat(short sub, Action<BaseStructSend> body)
        {
            Deliver((short)EMainProtcol.PVP_MAIN_COMMAND, sub, body);
        }

        // a string as a short byte count and its UTF-8 bytes (the server's fixed-length text)
        public static void Text(BaseStructSend s, string text)
        {
            int n = Encoding.UTF8.GetByteCount(text);
            s.WriteShort((short)n);
            s.WriteFixedString(text, n);
        }

        // the values a UI logic event carries while the action runs
        public static List<object> Raised(UILogicEventDefine.EUILogicEvent id, Action action)
        {
            List<object> seen = new List<object>();
            Action<object> listener = p => seen.Add(p);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(id, listener);
            try
            {
                action();
            }
            finally
            {
                TSingleton<UILogicManager>.GetInstance().RemoveEventListener(id, listener);
            }
            return seen;
        }
    }
}
