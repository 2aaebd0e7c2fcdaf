/*
 * Decodes the battle shop's extended item list and passes it to
 * CombatDataRemoteManager.SetBattleShopEx. Read builds a list from a short count, where each entry
 * is an item id with a buy price and a sell gold price. If a read throws, Read reports through
 * ReadError and returns false.
 */
using selneRo.Project.Assets.Scripts.DataManager.Combat.Struct;
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpShopExInitRev : AutoIReceriver<PvpShopExInitRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        System.Collections.Generic.List<CombatShopEx> mList;
        public PvpShopExInitRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            // A new list is created on every Read, so entries from an earlier message are never
            // mixed in. A count of 0 yields an empty list, which is still passed on.
            mList = new System.Collections.Generic.List<CombatShopEx>();
            try
            {
                int tcount = mRev.ReadShort();
                for (int i = 0; i < tcount; ++i)
                {
                    CombatShopEx item = new CombatShopEx();
                    // For each item, the ID is read as an int and both prices as shorts.
                    item.ItemId = mRev.ReadInt();
                    item.GoldPrice = mRev.ReadShort();
                    item.SellGoldPrice = mRev.ReadShort();

                    mList.Add(item);
                }
            }
            catch (Exception ex)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().SetBattleShopEx(mList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
