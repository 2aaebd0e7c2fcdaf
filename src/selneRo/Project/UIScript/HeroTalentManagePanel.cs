/*
 * Shows the talent tree of the hero currently chosen in HeroManagePageMgr. The first Show finds or
 * adds a TalentInfo component and subscribes to its item clicks. Every Show then reloads the
 * hero's talent list, applies each talent's state from TalentSystem, sets each cluster frame's
 * state, and selects a default item. Clicking an item rewrites the state of every talent, marking
 * the clicked one as activated or activatable. The editor button records this page as the return
 * state, switches to the talent panel, and passes it the hero ID.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.Talent;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.GameStates;

using selneRo.Project.UIScript;
using UIManager = PlayerUIManager.UIManager;

using xGameUtility;


namespace selneRo.Project.UIScript
{
    public class HeroTalentManagePanel : NGUIBasePanel
    {
        private TalentInfo mTalentInfo;
        /// <summary>
        /// False until Init runs on the first Show; it keeps the click handler from being
        /// subscribed more than once.
        /// </summary>
        private bool bInit;
        private List<TalentData> allList;
        private HeroTalentInfo heroTalentInfo;

        /// <summary>
        /// Set on each Show and read by the click handlers, so clicks act on the hero that was
        /// shown at that time.
        /// </summary>
        public int CurrentHeroID { get; private set; }

        #region override

        public override void Show()
        {
            if (!bInit)
            {
                // Init runs before base.Show and InitShow, so TalentInfo and its listener exist
                // before any data is filled in.
                Init();
            }
            base.Show();
            InitShow();
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        protected override void OnDestroy()
        {
            _RemoveListener();
            base.OnDestroy();
        }

        #endregion        

        private void Init()
        {
            _InitComponent();
            _InitListener();
            bInit = true;
        }

        void _InitComponent()
        {
            XDataHeroTalentManagePanel dataRef = base.GetComponent<XDataHeroTalentManagePanel>();
            if (dataRef != null)
            {
                this.enabled = dataRef.enabled;
                // dataRef.xTalentInfo must be assigned. If its object has no TalentInfo, one is
                // added, so mTalentInfo is non-null whenever the data component exists.
                this.mTalentInfo = dataRef.xTalentInfo.gameObject.GetComponent<TalentInfo>();
                if (mTalentInfo == null)
                {
                    mTalentInfo = dataRef.xTalentInfo.gameObject.AddComponent<TalentInfo>();
                }
            }

            Transform tf = transform;
            
            // The editor button is optional; if it is missing, no click handler is attached.
            Transform editorBtn = tf.Find("Animation/Button");
            if (editorBtn != null)
            {
                UIEventListener.Get(editorBtn.gameObject).onClick = _OnClickEditor;
            }
        }

        void _InitListener()
        {
            if (mTalentInfo != null)
            {
                mTalentInfo.OnClickTalentItem += OnClickTalentItem;
            }
        }

        void _RemoveListener()
        {
            if (mTalentInfo != null)
            {
                mTalentInfo.OnClickTalentItem -= OnClickTalentItem;
            }
        }

        void InitShow()
        {
            //初始化数据
            CurrentHeroID = HeroManagePageMgr.GetInstance().CurShowHeroID;
            allList =
                TSingleton<TalentDataManager>.GetInstance().GetDataListByHeroID(CurrentHeroID);
            HeroTalentInfo heroTalentInfo =
                TSingleton<TalentSystem>.GetInstance().GetTalentInfoByHeroID(CurrentHeroID);
            //显示天赋
            if (mTalentInfo != null)
            {
                mTalentInfo.ShowTalentInfo(allList);
                mTalentInfo.SetTalentItemsState(heroTalentInfo);

                // Reads the same hero's list and talent info again from their managers.
                _SetTalentFrameState(CurrentHeroID);

                mTalentInfo.DefaultSelectedTalentItem();
            }
        }

        private void _SetTalentFrameState(int heroId)
        {
            List<TalentData> dataList =
                TSingleton<TalentDataManager>.GetInstance().GetDataListByHeroID(heroId);
            HeroTalentInfo heroTalentInfo =
                TSingleton<TalentSystem>.GetInstance().GetTalentInfoByHeroID(heroId);
            // With talent info present, SetFrameState is called once per talent in list order. A
            // cluster shared by several talents therefore receives one call per talent.
            if (heroTalentInfo != null)
            {
                if (dataList != null)
                {
                    for (int i = 0, length = dataList.Count; i < length; i++)
                    {
                        TalentData talentData = dataList[i];
                        if (talentData != null)
                        {
                            int cluster = talentData.Cluster;
                            var state = heroTalentInfo.GetTalentState(talentData.TalentID);
                            // This mapping applies only to frame states; OnClickTalentItem passes
                            // GetTalentState's value to items unchanged.
                            if (state == HeroTalentState.KnownOver)
                            { 
                                //出来已洗可点但是被替换掉的天赋
                                state = HeroTalentState.Actived;
                            }
                            if (mTalentInfo != null)
                            {
                                mTalentInfo.SetFrameState(cluster, state);
                            }
                        }
                    }
                }
            }
            else
            {
                // When the hero has no talent info, every cluster frame is set to NotActive.
                if (dataList != null)
                {
                    for (int i = 0, length = dataList.Count; i < length; i++)
                    {
                        TalentData talentData = dataList[i];
                        if (talentData != null)
                        {
                            int cluster = talentData.Cluster;

                            if (mTalentInfo != null)
                            {
                                mTalentInfo.SetFrameState(cluster, HeroTalentState.NotActive);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Walks the whole list, so every item's state is rewritten on each click, not just the
        /// clicked one's.
        /// </summary>
        private void OnClickTalentItem(TalentItem item)
        {
            if (allList != null && item != null)
            {
                for (int i = 0, length = allList.Count; i < length; i++)
                {
                    if (allList[i].TalentID == item.talentID)
                    {
                        // The clicked talent becomes Actived if TalentSystem reports it active,
                        // otherwise CanActive, whatever its stored state is. For example, a
                        // NotActive talent shows CanActive once clicked.
                        int talentID = item.talentID;
                        bool active = TSingleton<TalentSystem>.GetInstance()
                            .CheckIsActived(CurrentHeroID, talentID);
                        HeroTalentState state = active
                            ? HeroTalentState.Actived
                            : HeroTalentState.CanActive;
                        if (mTalentInfo != null)
                        {
                            mTalentInfo.SetTalentItemState(talentID, state);
                        }
                    }
                    else
                    {
                        
                        int talentID = allList[i].TalentID;

                        // Every other talent returns to its stored state, or to NotActive when the
                        // hero has no talent info.
                        HeroTalentInfo heroTalentInfo =
                            TSingleton<TalentSystem>.GetInstance()
                            .GetTalentInfoByHeroID(CurrentHeroID);
                        if (heroTalentInfo != null)
                        {
                            HeroTalentState state =
                                heroTalentInfo.GetTalentState(talentID);
                            if (mTalentInfo != null)
                            {
                                mTalentInfo.SetTalentItemState(talentID, state);
                            }
                        }
                        else
                        {
                            if (mTalentInfo != null)
                            {
                                mTalentInfo.SetTalentItemState(talentID, HeroTalentState.NotActive);
                            }
                        }
                    }
                }
            }
        }

        void _OnClickEditor(GameObject go)
        {
            // The return state is recorded before the game state changes; the talent panel is then
            // shown with the current hero ID.
            TSingleton<TalentPanelJumpMgr>.GetInstance().QuitJumpState = GameState.HeroManage_TalentManage;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.TalentPanel);
            UIManager.Instance.GetPanel<TalentPanel>(UIDefine.TalentPrefab).Show(CurrentHeroID);
        }
    }
}
