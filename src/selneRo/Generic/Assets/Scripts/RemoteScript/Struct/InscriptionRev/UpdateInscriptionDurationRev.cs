/*
 * Applies server-sent durations to gems the player owns. Read builds a map from instance ID to new
 * duration, and Invoke calls InscriptionSystem once per entry.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class UpdateInscriptionDurationRev : IReceriver
    {
        int InsCount;

        Dictionary<int, int> mDicNewDuration;

        public UpdateInscriptionDurationRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            // A fresh dictionary per Read, so entries never carry over from an earlier message.
            mDicNewDuration = new Dictionary<int, int>();

            try
            {
                InsCount = mRev.ReadShort();
                for (int i = 0; i < InsCount; i++)
                {
                    int InsID = mRev.ReadInt();
                    int newDuration = mRev.ReadShort();
                    // Each entry is an int ID and a short duration. A repeated ID makes
                    // Dictionary.Add throw, which the catch turns into a false return.
                    mDicNewDuration.Add(InsID, newDuration);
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
            foreach (int key in mDicNewDuration.Keys)
            {
                TSingleton<InscriptionSystem>.GetInstance().ModifyPlayerOwnInscriptionDuration(key, mDicNewDuration[key]);
            }
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
