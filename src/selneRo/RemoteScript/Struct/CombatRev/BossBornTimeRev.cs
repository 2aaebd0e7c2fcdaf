/*
 * Reports when a boss will appear. Read takes the boss instance ID as an int and the time as one
 * byte (0 to 255), and copies both into a BossBornParam. Invoke raises the boss-born-time UI event
 * with that object.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.CombatRev
{
    class BossBornTimeRev : AutoIReceriver<BossBornTimeRev>, IReceriver
    {
        private int bossInstanceId;
        private byte bornTime;        
        /// <summary>
        /// This object is created once with the receiver and overwritten on every Read, so every
        /// event carries this same object.
        /// </summary>
        private BossBornParam param = new BossBornParam();

        public BossBornTimeRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                bossInstanceId = mRev.ReadInt();
                bornTime = mRev.ReadByte();

                param.bossId = bossInstanceId;
                param.bornTime = bornTime;
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
           TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBossBornTime,param);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
