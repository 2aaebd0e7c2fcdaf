/*
 * Read takes two ints, the item ID followed by the coin cost, and Invoke forwards both unchanged
 * to BattleFreeEquipSystem.OnServerNotifyEquipChanged. Unlike most receivers here, it implements
 * IReceriver directly, without the AutoIReceriver base.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// 通知免费装备更换
    /// </summary>
    class ChangeFreeEquipRev : IReceriver
    {
        //ID
        private int mItemId;
        //开始获得免费装备需要花费的金币数
        private int mCost;

        public ChangeFreeEquipRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mItemId = mRev.ReadInt();
                // The cost must be read after the ID. Both are plain ints, so swapping these reads
                // would silently deliver the wrong values.
                mCost = mRev.ReadInt();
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
            TSingleton<BattleFreeEquipSystem>.GetInstance().OnServerNotifyEquipChanged(mItemId, mCost);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
