/*
 * Parses the server's answer to an activation code exchange and forwards it. Read takes an int
 * result and, only when it is zero, the package name and a short-counted list of gifts, each with
 * an item id, time limit and count. Invoke then hands the name and the list to PackageAwardSystem,
 * or shows the error message for a nonzero code.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager.Others;
using selneRo.GameLogic.Others;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class ActivationAwardRev : AutoIReceriver<ActivationAwardRev>, IReceriver
    {
        //void Exchange results
        private int mResult;
        //void Exchange the package name
        private string mPackageName;
        //void Exchange the items to be granted
        private List<GiftParam> mGiftList = new List<GiftParam>();

        public ActivationAwardRev() { }


        public bool Read(BaseStructRev mRev)
        {

            try
            {
                mResult = mRev.ReadInt();
                if (0 == mResult)
                {
                    // The list is cleared only on success, so a failed reply leaves the previous
                    // gift list in place; Invoke does not use it in that case.
                    this.mGiftList.Clear();
                    mPackageName = mRev.ReadBString();

                    short giftCount = mRev.ReadShort();

                    for (int i = 0; i < giftCount; i++)
                    {
                        GiftParam giftParam;
                        giftParam.ItemID = mRev.ReadInt();

                        int timeLimit = mRev.ReadInt();
                        // A limit of zero or less marks the gift as having no time limit; the raw
                        // value is still converted to display text.
                        giftParam.HasTimeLimit = timeLimit > 0;
                        giftParam.TimeLimit = GiftHelper.ConvertTimeLimitToString(timeLimit);

                        // The count is read as a short after the time limit, and the fields must
                        // be read in this order to stay aligned with the stream.
                        giftParam.ItemCount = mRev.ReadShort();

                        mGiftList.Add(giftParam);
                    }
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
            //void Verification Success
            if (0 == mResult)
            {

                TSingleton<PackageAwardSystem>.GetInstance().OnNotifyActivationCodeResult(this.mPackageName,this.mGiftList);
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(this.mResult);
            }

        }

        public bool ShouldInvoke()
        {
            return true;
        }


    }
}
