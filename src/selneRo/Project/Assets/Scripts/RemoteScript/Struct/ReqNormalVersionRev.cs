/*
 * Stores server-supplied client settings: a URL string, a byte frame limit and an optional int
 * five2five limit. Invoke copies all three into ServerInfoManager.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
	internal class ReqNormalVersionRev : AutoIReceriver<ReqNormalVersionRev>, IReceriver 
    {
        private string normalUrl;
        private int frameLimit;
        private int five2fiveLimit;

        public ReqNormalVersionRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                normalUrl = mRev.ReadBString();
                // The frame limit arrives as a single byte and is widened to int, so its range is
                // 0 to 255.
                frameLimit = mRev.ReadByte();
                // The last int is read only when CheckEnded(4) is true. Otherwise five2fiveLimit
                // keeps its current value (0 on a new instance), and Invoke still copies it.
                if (mRev.CheckEnded(4))
                {
                    five2fiveLimit = mRev.ReadInt();
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            xGameUtility.TSingleton<ServerInfoManager>.GetInstance().NormalVersionUrl = normalUrl;
            xGameUtility.TSingleton<ServerInfoManager>.GetInstance().FrameLimit = frameLimit;
            xGameUtility.TSingleton<ServerInfoManager>.GetInstance().Five2FiveLimit = five2fiveLimit;
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
