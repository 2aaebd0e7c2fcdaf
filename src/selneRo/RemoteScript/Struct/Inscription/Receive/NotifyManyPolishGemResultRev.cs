/*
 * Handles the reply to a multi-polish request. On result 0 it reads the new gem IDs into an array
 * and the given gems into a map of ID to total count. Invoke then forwards the result, the array
 * and the map to the InscriptionSystem polish manager.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Inscription.Receive
{
    class NotifyManyPolishGemResultRev : IReceriver
    {
        int result;
        int[] mNewGems;
        Dictionary<int, int> mGiveGemsDict = new Dictionary<int, int>();
        public NotifyManyPolishGemResultRev()
        {

        }
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Only the dictionary is reset here. mNewGems is replaced on every successful
                // reply, so a failed reply passes on the previous array, or
                // null if none was ever read.
                mGiveGemsDict.Clear();

                result = mRev.ReadInt();

                if (result == 0)
                {
                    int newGemsCount = mRev.ReadShort();
                    // A success reply with a count of 0 or less yields an empty array, not null.
                    mNewGems = new int[0];
                    if (newGemsCount > 0)
                    {
                        mNewGems = new int[newGemsCount];
                        for (int i = 0; i < newGemsCount; i++)
                        {
                            mNewGems[i] = mRev.ReadInt();
                        }
                    }
                    int giveGemsCount = mRev.ReadShort();
                    for (int i = 0; i < giveGemsCount; i++)
                    {
                        int id = mRev.ReadInt();
                        // Each given-gem entry is two ints: ID, then count.
                        int count = mRev.ReadInt();
                        // Repeated IDs are summed instead of rejected. For example, entries (7, 2)
                        // and (7, 3) leave 7 mapped to 5.
                        if (!mGiveGemsDict.ContainsKey(id))
                        {
                            mGiveGemsDict.Add(id, count);
                        }
                        else
                        {
                            mGiveGemsDict[id] += count;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                ConnectProtocoolHelper.ReadError(this, error);

                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<InscriptionSystem>.GetInstance().polishMgr.OnServerNotifyManyPolishResult(result, mNewGems, mGiveGemsDict);
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
