/*
 * Receives the chip store schedule and hands it both to ChipSystem and to the chip store file
 * manager in ServerConfigFileManager.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    using System;
    using System.Collections.Generic;
    using selneRo.GameLogic.ConfigFile;
    using selneRo.GameLogic.GameHallLogic.Chip;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class NotifyChipStoreRev : IReceriver
    {
        private List<ChipStoreInfo> list = new List<ChipStoreInfo>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // One list instance lasts for the receiver's lifetime. It is cleared on each Read
                // and refilled from a short count, where each entry is a key, a version, then
                // begin time, end time and item list strings.
                this.list.Clear();
                int count = (int)mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    ChipStoreInfo box = new ChipStoreInfo();
                    box.key = mRev.ReadInt();
                    box.version = mRev.ReadInt();
                    box.strBeginTime = mRev.ReadBString();
                    box.strEndTime = mRev.ReadBString();
                    box.strItemList = mRev.ReadBString();
                    this.list.Add(box);
                }
            }
            catch (Exception sock)
            {
                ConnectProtocoolHelper.ReadError(this, sock);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<ChipSystem>.GetInstance().ServerNotifyChipStore(this.list);
            // Both calls get the same list object, which the next Read clears and refills.
            TSingleton<ServerConfigFileManager>.GetInstance().chipStoreFileMgr.UpdateFile(this.list);
        }


        public bool ShouldInvoke() {
            return true;
        }
    }
}
