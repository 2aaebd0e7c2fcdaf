/*
 * Tells the battle shop that the special item can now be bought, and may also raise a battle
 * notice. Read takes one flag byte. Invoke always updates BattleShopCanNotBuyItemMgr before
 * checking that flag.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Store.BattleShop;
using selneRo.GameLogic.Others.BattleNoticeSystem;

namespace selneRo.RemoteScript.Struct
{
    class BattleCanBuyGodItemRev : AutoIReceriver<BattleCanBuyGodItemRev>, IReceriver
    {
        private byte bReconnect = 0;
        public BattleCanBuyGodItemRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                bReconnect = mRev.ReadByte();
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
            TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().OnServerNotifyCanBuySuperItem();
            // Only a zero flag raises the GodBossDead notice. Any other value, such as 1, updates
            // the shop without a notice.
            if (bReconnect == 0)
            {
                TSingleton<BattleNoticeMgr>.GetInstance().OnServerNotifyNotice(BattleNoticeDefine.DefineID.GodBossDead);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
