/*
 * Marks skin 21101 as owned with a 1/56 hall packet, sets the battle model to PVP and builds a
 * store skin tile from its prefab. It then clicks the tile, selects the skin, and checks that
 * exactly one combat packet with sub command 12 carries the skin ID. The tile, the selection, the
 * confirm panel and the message delegate are torn down afterwards.
 */
using System.Collections.Generic;
using PlayerUIManager;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using selneRo.RemoteScript;
using xGameUtility;
using UnityEngine;
using Xunit;

namespace selneRo.Tests
{
    public class SkinChoiceJobTest
    {
        // A bought skin (1/56) clicked in the hero select's skin carousel: the click centres its tile (no longer
        // calling the tile back), and the skin chosen goes to the combat server of the battle (50/12).
        [Fact]
        public void ChosenBoughtSkinGoesToTheCombatServer()
        {
            HallPackets.Deliver(1, 56, s => { s.WriteShort(1); s.WriteInt(21101); s.WriteInt(0); });
            CombatDataRemoteManager.GetInstance().comBatModel = CombatModel.PVP;
            // Creates the message delegate before the click and the selection; it is disposed and
            // dropped in finally.
            TSingleton<SeverMessageDelegate>.GetInstance();
            GameObject tile = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/MainInterface/Store/HeroSkinItem"));
            try
            {
                // Fills the tile with the data row whose ID matches the owned skin, taken from all
                // skin data.
                tile.GetComponent<HeroSkinItem>().UpdateItemInfo(new List<HeroSkinsData>(HeroSkinsDataManager.GetInstance().GetAllData()).Find(d => d.ID == 21101));
                NGUIInput.Click(tile);
                List<BaseStructRev> sent = HallWire.CombatSent(() => HeroSkinSelection.SelectItem(21101));
                BaseStructRev skin = Assert.Single(sent);
                Assert.Equal(12, skin.mSubCommand);
                Assert.Equal(21101, skin.ReadInt());
            }
            finally
            {
                Object.DestroyImmediate(tile);
                HeroSkinSelection.Clear();
                UIManager.Instance.RemovePanel(UIDefine.StoreBuyConfirmPanel);
                TSingleton<SeverMessageDelegate>.GetInstance().Dispose();
                TSingleton<SeverMessageDelegate>.Destory();
            }
        }
    }
}
