/*
 * Receives the suggestion configs. Read rebuilds configDataList from a ushort count followed by
 * that many records, each an int ID, a type byte and a string. Invoke hands the whole list to
 * UserSuggestSystem.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.UserSuggestSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class ReqSuggestConfigRev : IReceriver
    {
        private List<SuggestData> configDataList = new List<SuggestData>();
        public ReqSuggestConfigRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            // The list is cleared at the start of every Read so entries from an earlier message do
            // not carry over.
            configDataList.Clear();
            try
            {
                ushort configCount = mRev.ReadUnShort();

                // A count above 10000 rejects the whole message before any record is read, and the
                // list stays empty.
                if (configCount > 10000)
                {
                    return false;
                }

                for (int i = 0; i < configCount; i++)
                {
                    SuggestData newData;
                    newData.ID = mRev.ReadInt();
                    // The wire byte is one-based and the enum is zero-based: a byte of 1 becomes
                    // SuggestType value 0, and a byte of 3 becomes 2.
                    newData.suggestType = (SuggestType)(mRev.ReadByte() - 1);
                    newData.Content = mRev.ReadBString();
                    
                    // If a later read throws, the records added so far stay in the list even
                    // though Read returns false.
                    configDataList.Add(newData);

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
            xGameUtility.TSingleton<UserSuggestSystem>.GetInstance().OnServerNotifyConfigsUpdate(configDataList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
