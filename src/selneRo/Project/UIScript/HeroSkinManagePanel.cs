/*
 * Lists the skins of the hero currently chosen in HeroManagePageMgr. Awake takes the item
 * container from an XDataHeroSkinManagePanel component. Initialize builds a DragPanelManager over
 * that container and wires the return button. Each Show fetches the current hero's skin list,
 * passes it to the manager under the HeroSkinManageItem type, and then resets the panel position.
 */
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class HeroSkinManagePanel : NGUIBasePanel
    {
        public Transform skinItemRoot;

        private DragPanelManager mDragPanelMgr;


        public HeroSkinManagePanel()
        {
        }

        protected override void Awake()
        {
            XDataHeroSkinManagePanel dataRef = base.GetComponent<XDataHeroSkinManagePanel>();
            if (dataRef != null)
            {
                base.enabled = dataRef.enabled;
                skinItemRoot = dataRef.skinItemRoot;
            }

            base.Awake();
        }

        protected override void Initialize()
        {
            InitComponent() ;
            InitButtonEvent();
        }

        void InitComponent()
        {
            // Built once from skinItemRoot; a later change to skinItemRoot is not picked up.
            mDragPanelMgr = new DragPanelManager(skinItemRoot);
        }

        //返回按钮
        void InitButtonEvent()
        {
            UIEventListener.Get(_cachedTransform.Find("Animation/Anchor_TopRight/Button_Return").gameObject).onClick = OnClickClose;
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void Show()
        {
            base.Show();

            ShowSkin();
        }

        public override bool Hide()
        {
            return base.Hide();
        }



        void ShowSkin()
        {
            // The hero ID is read again on each Show, so switching heroes and reopening the panel
            // rebuilds the list.
            int curHeroId = HeroManagePageMgr.GetInstance().CurShowHeroID;
            var skins = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroSkinList(curHeroId);

            // The type string equals the value returned by HeroSkinManageItem.GetItemType.
            mDragPanelMgr.UpdateItems("HeroSkinManageItem", skins);

            mDragPanelMgr.ResetPanelPosition();
        }


        void OnClickClose(GameObject go)
        {
            // Goes straight to the hall state, not back to the hero management page.
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Hall);
        }


    }


}
