/*
 * A panel that shows gold and credit from UserData and routes three buttons. Awake registers for
 * "USER_DATA_UPDATECHARINFO" and wires each assigned button. The hero button switches
 * GameStateManager to GS_HEROLIST and the bag button switches it to GS_BAG.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using System;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    public class PlayerInfoPanel : NGUIBasePanel
    {

        public UILabel goldLabel;
        public UILabel diamondLabel;
        public GameObject heroBtn;
        public GameObject shopBtn;
        public GameObject bagBtn;
        // Use this for initialization
        protected override void Awake()
        {
            // The base Awake runs first, before the listener and buttons are set up.
            base.Awake();
            TSingleton<UserData>.GetInstance().AddEventListener("USER_DATA_UPDATECHARINFO", UpdateUserInfo);

            // Unassigned buttons are skipped, so a missing reference does not throw.
            if (heroBtn != null)
            {
                UIHelper.Register(heroBtn).onClick = this.OnClickHero;
            }
            if (shopBtn != null)
            {
                UIHelper.Register(shopBtn).onClick = this.OnClickShop;
            }
            if (bagBtn != null)
            {
                UIHelper.Register(bagBtn).onClick = this.OnClickBag;
            }
        }

        void UpdateUserInfo(object sender, EventArgs param)
        {
            if (goldLabel != null)
            {
                goldLabel.text = TSingleton<UserData>.GetInstance().charGold.ToString();
            }
            if (diamondLabel != null)
            {
                // The diamond label shows charCredit.
                diamondLabel.text = TSingleton<UserData>.GetInstance().charCredit.ToString();
            }
        }

        void OnClickHero(GameObject go)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GS_HEROLIST);
        }

        void OnClickShop(GameObject go)
        {
        }

        void OnClickBag(GameObject go)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GS_BAG);
        }
    }
}
