/*
 * Parses the player's owned skin ids and passes them to the user data and the ownership manager on
 * Invoke. While reading, it reports each skin's valid time to the time-limit manager. Read appends
 * to the list without clearing it, and Invoke empties it after handing it on, so each Read is
 * expected to be followed by Invoke.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using UnityEngine;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.Store;
using static selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UserSkinInfoRev : selneRo.Project.Assets.Scripts.RemoteScript.AutoIReceriver<UserSkinInfoRev>
    {
        List<int> mSkinList = new List<int>();
        public UserSkinInfoRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // The count is a short, and every entry is three ints read in order: skin id,
                // valid time and one more int.
                int _count = mRev.ReadShort();
                for (int i = 0; i < _count; ++i)
                {
                    int skinId = mRev.ReadInt();
                    mSkinList.Add(skinId);

                    int validTime = mRev.ReadInt();
                    int createTime = mRev.ReadInt();
                    TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(BelongingType.Skin, skinId, validTime);
                }
            }
            //异常处理
            catch (Exception ex)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {

            TSingleton<UserData>.GetInstance().OnServerNotifyInitSkins(mSkinList);
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnServerNotifyInitOwnedSkins(mSkinList);
            // Emptying the list here is what keeps the next Read from appending to the previous
            // batch.
            mSkinList.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
