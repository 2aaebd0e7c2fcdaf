using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.RemoteScript.Struct
{
    class ChangePositionRev : AutoIReceriver<ChangePositionRev>, IReceriver
    {
        int mSourceTeamID;
        int mSourcePosition;

        int mDestTeamID;
        int mDestPosition;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.mSourceTeamID = mRev.ReadByte();
                int pos = mRev.ReadByte();
                this.mSourcePosition = RoomHelper.ConvertToClientRoomPositon(pos);

                this.mDestTeamID = mRev.ReadByte();
                pos = mRev.ReadByte();
                this.mDestPosition = RoomHelper.ConvertToClientRoomPositon(pos);
            }
            catch (Exception exx)
            {
                ConnectProtocoolHelper.ReadError(this, exx);
                return false;
            }
            return true;
        }


        public void Invoke()
        {
           TSingleton<RoomSystem>.GetInstance().CurrentRoom.NotifyExchangePosition(mSourceTeamID, mSourcePosition, mDestTeamID, mDestPosition);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
