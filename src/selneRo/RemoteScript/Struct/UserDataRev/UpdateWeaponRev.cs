/*
 * Receives the player's weapon list in the same layout as the skin message: a short count, then an
 * id and a time-limit end per weapon. Read clears the list, stores the ids and pushes each end
 * time to the time-limit manager. Invoke hands the ids to the weapon data and to the
 * ownership-state manager.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.GameLogic.Store;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
    class UpdateWeaponRev : AutoIReceriver<UpdateWeaponRev>
    {
        List<int> mWeaponList = new List<int>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Clearing first keeps weapons from the previous message out of this one.
                mWeaponList.Clear();//重置列表，防止内存溢出

                int len = mRev.ReadShort();

                // A zero or negative count makes Read return false without calling the error
                // helper, leaving the list empty.
                if (len <= 0)
                {
                    return false;
                }

                for (int i = 0; i < len; ++i)
                {
                    int id  = mRev.ReadInt();

                    mWeaponList.Add(id);

                    // The end time follows the id for each weapon; reading them out of order would
                    // shift every later entry.
                    int end = mRev.ReadInt();

                    // Time limits are applied during Read, one call per weapon, before Invoke sees
                    // the list.
                    xGameUtility.TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(StoreItem.BelongingType.Weapon, id, end);
                }
            }
            catch (System.Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            UserData.GetInstance().WeaponData.OnServerNotifyAddWeapon(mWeaponList);
            UserItemOwnStateMgr.GetInstance().OnServerNotifyAddWeapon(mWeaponList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
