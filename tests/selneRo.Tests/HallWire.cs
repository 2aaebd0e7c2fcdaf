using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Tests
{
    /// <summary>
    /// The hall jobs' tests: a packet as the server sends it, split off the stream, decrypted and handed to its
    /// receiver by NetManager, as RemoteManager does with what the game socket reads.
    /// </summary>
    static class HallWire
    {
        public static void Receive(short command, short sub, Action<BaseStructSend> body)
        {
            BaseStructSend send = new BaseStructSend(command, sub);
            body(send);
            byte[] bytes = (byte[])send.packge(null, 0).Clone();
            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, bytes.Length, null, got);
            TSingleton<NetManager>.GetInstance().OnNotifyRemoteEvent(got[0], got[0].mCommand, got[0].mSubCommand);
        }
    }
}
