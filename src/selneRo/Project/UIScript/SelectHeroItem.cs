/*
 * Shows one hero entry in a draggable list. UpdateItemInfo turns the bound data into a role id,
 * requests the head texture through a callback, and resets the icon tint to white. While enabled,
 * the item listens for the local player's hero choice, which turns its highlight on. It also
 * listens for partner-selection notices, which gray its icon when a partner holds its hero and
 * restore it otherwise. A click asks the selection system to select this item's hero.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.GameLogic.UILogic;

namespace selneRo.Project.UIScript
{
    public class SelectHeroItem : DragPanelItem
    {
        public UITexture heroIcon;

        /// <summary>
        /// Stays -1 until UpdateItemInfo succeeds. OnClick sends whatever value is held here.
        /// </summary>
        private int _curHeroRoleId = -1;
        private CommonHighLight mHighlight;

        public int CurHeroRoleId
        {
            get { return _curHeroRoleId; }
        }

        public override string GetItemType()
        {
            return "SelectHeroItem";
        }

        public override void UpdateItemInfo(object data)
        {
            int heroRoleId = 0;
            try
            {
                // Accepts any value Convert.ToInt32 can convert, such as a boxed int or a numeric
                // string. On failure the error is printed and the earlier id, icon and tint are
                // kept.
                heroRoleId = Convert.ToInt32(data);
            }
            catch (System.Exception e)
            {
                print("UpdateItemInfo error :" + e);
                return;
            }

            _curHeroRoleId = heroRoleId;

            // The texture arrives through a callback. It is applied only if heroIcon is still set
            // when the callback runs.
            HeroPictureManager.Instance.GetHeroHeadTexture2(_curHeroRoleId, (Texture2D tex) =>
            {
                if (heroIcon != null)
                {
                    heroIcon.mainTexture = tex;
                }
            });

            ShowItemResume();
        }

        void Awake()
        {
            InitComponent();
        }

        private void InitComponent()
        {
            XDataSelectHeroItem UIData = GetComponent<XDataSelectHeroItem>();
            if (UIData != null)
            {
                enabled = UIData.enabled;
                this.heroIcon = UIData.heroIcon;
             }
            mHighlight = GetComponent<CommonHighLight>();
        }

        private void OnEnable()
        {
            if (mHighlight)
            {
                // The highlight is cleared on every enable, because OnSelectHeroChanged only ever
                // sets it to true.
                mHighlight.IsSelected = false;
            }
            TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.AddUserSelectHeroListener(OnSelectHeroChanged);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPartnerSelectHero, _OnNotifyPartnerSelectHero);
        }

        private void OnDisable()
        {
            TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.RemoveUserSelectHeroListener(OnSelectHeroChanged);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILogic_NotifyPartnerSelectHero, _OnNotifyPartnerSelectHero);
        }

        private void OnClick()
        {
            TSingleton<SelectHeroSystem>.GetInstance().HeroSelection.SelectHero(_curHeroRoleId);
        }

        /// <summary>
        /// Turns the highlight on when the newly chosen hero is this item's. A change away from it
        /// leaves the highlight as it was until the next enable.
        /// </summary>
        private void OnSelectHeroChanged(int cur, int last)
        {
            if (_curHeroRoleId.Equals(cur))
            {
                mHighlight.IsSelected = true;
            }
        }

        private void _OnNotifyPartnerSelectHero(object data)
        {
            // The notice payload is ignored. The partner state is queried again for this item's id
            // on each notice.
            bool selected = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.IsPartnerSelectHero(this._curHeroRoleId);
            if (selected)
            {
                ShowItemGray();
            }
            else
            {
                ShowItemResume();
            }
        }

        private void ShowItemGray()
        {
            if (heroIcon)
            {
                heroIcon.color = Color.gray;
            }
        }

        private void ShowItemResume()
        {
            if (heroIcon)
            {
                heroIcon.color = Color.white;
            }
        }
    }
}
