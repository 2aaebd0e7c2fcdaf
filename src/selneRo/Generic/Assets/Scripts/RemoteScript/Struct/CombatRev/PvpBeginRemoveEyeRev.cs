/*
 * Reacts to a server message by raising the ChannelDesc event through EventRouter with the fixed
 * value 3534 and the received lastTime byte.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.ItemUnit;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpBeginRemoveEyeRev : AutoIReceriver<PvpBeginRemoveEyeRev>,IReceriver
    {
        private int lastTime;

        public PvpBeginRemoveEyeRev()
        { 
            
        }
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A leading 16-bit value is read and discarded so the stream is positioned at the
                // lastTime byte.
                mRev.ReadShort();
                // lastTime is a single byte, so once widened it ranges from 0 to 255.
                lastTime = mRev.ReadByte();
                
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {

            Singleton<EventRouter>.GetInstance().RaiseEvent<int, int>("ChannelDesc", 3534, lastTime);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }


}
