using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class CreateRoomRev : AutoIReceriver<CreateRoomRev>, IReceriver
    {
		bool bVoice;
		
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                int roomID = mRev.ReadInt();
                byte state = 1;
                if(mRev.CheckEnded(1))
                state = mRev.ReadByte();
				
				if(mRev.CheckEnded(1))
				{
					byte vo = mRev.ReadByte();
					bVoice = (vo & 2) !=0;
				}
				else
				{
					bVoice = false;
				}
                xGameUtility.TSingleton<UserData>.GetInstance().RoomYuYinOpen = bVoice;

                
                TSingleton<selneRo.GameLogic.GameHallLogic.RoomSystem.RoomSystem>.GetInstance().OnServerNotifyCreateRoomResult(roomID, state);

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

        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
