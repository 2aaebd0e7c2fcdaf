/*
 * Drives the hero management screen. Awake copies widget references from an XDataHeroManagePanel
 * component, Initialize wires the return and left-side entry buttons, and the panel listens to
 * HeroManagePageStateMgr so the matching left button gets highlighted. Each Show reads the current
 * hero ID from HeroManagePageMgr and fills in the portrait, name, rarity texture and star marker.
 * A left button's GameObject name is parsed as a number and switched to page state number + 1, and
 * the state listener maps that state back to the same list index, so button names and highlight
 * order must line up.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.UIScript;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class HeroManagePanel : NGUIBasePanel
    {
        public UITexture texHeroPicture = null;
        public UILabel lbHeroName;
        public UITexture texRareLevel;
        public GameObject objRightPanel = null;
        /// <summary>
        /// Star markers indexed from zero; ShowHero activates only the one whose index equals
        /// starNum - 1 and hides the rest.
        /// </summary>
        public GameObject[] objStarNum = new GameObject[5];
        /// <summary>
        /// Indexed in step with page states: entry i is highlighted for page state i + 1. Entries
        /// are null where the source object has no CommonHighLight.
        /// </summary>
        public List<CommonHighLight> highlights = new List<CommonHighLight>();
        public List<GameObject> leftButtons = new List<GameObject>();

        public HeroManagePanel()
        {
        }

        public override void Show()
        {
            base.Show();
            // CurShowHeroID is read on every Show, so the panel reflects whichever hero was
            // current when it opened.
            ShowHero(TSingleton<HeroManagePageMgr>.GetInstance().CurShowHeroID);
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        public void ShowRightPanel()
        {
            objRightPanel.SetActive(true);
        }

        public void HideRightPanel()
        {
            objRightPanel.SetActive(false);
        }

        protected override void Awake()
        {
            XDataHeroManagePanel dataRef = base.GetComponent<XDataHeroManagePanel>();
            if (dataRef != null)
            {
                base.enabled = dataRef.enabled;
                this.texHeroPicture = dataRef.texHeroPicture;
                this.lbHeroName = dataRef.lbHeroName;
                this.texRareLevel = dataRef.texRareLevel;

                // Replaces the five-slot default with the data component's array reference, so the
                // array's length comes from the data component.
                this.objStarNum = dataRef.objStarNum;

                // Cleared first so the list mirrors the data component one-to-one. Null source
                // entries are added as null, which keeps the indexes aligned with page states.
                highlights.Clear();
                for (int i = 0; i < dataRef.highlights.Count; i++)
                {
                    CommonHighLight highlight = null;
                    if (dataRef.highlights[i] != null)
                    {
                        highlight = dataRef.highlights[i].GetComponent<CommonHighLight>();
                    }

                    highlights.Add(highlight);
                }

                leftButtons = dataRef.leftButtons;

                objRightPanel = dataRef.objRightPanel;
            }

            // All references are assigned before base.Awake is called.
            base.Awake();
        }


        protected override void Initialize()
        {
            base.Initialize();

            InitComponent();
            InitButtonEvent();
            InitEvent();
        }

        void InitComponent()
        {
        }

        void InitButtonEvent()
        {
            // The return button must exist at this path; if it is missing, Find returns null and
            // the next line throws.
            Transform tfReturnBtn = _cachedTransform.Find("Anchor_TopRight/Button_Return");
            UIEventListener.Get(tfReturnBtn.gameObject).onClick = OnClickReturn;

            //各个子界面的入口按钮
            if (leftButtons != null)
            {
                for (int i = 0; i < leftButtons.Count; i++)
                {
                    // Unity's bool conversion skips unassigned or destroyed entries.
                    if (leftButtons[i])
                    {
                        UIEventListener.Get(leftButtons[i]).onClick = OnClickLeftButtons;
                    }
                }
            }
        }


        void InitEvent()
        {
            // Subscribed in Initialize and removed in OnDestroy, so the listener is tied to this
            // panel's lifetime.
            TSingleton<HeroManagePageStateMgr>.GetInstance().CurrentStateNotifier.AddListener(OnPageStateChanged);
        }

        void RemoveEvent()
        {
            TSingleton<HeroManagePageStateMgr>.GetInstance().CurrentStateNotifier.RemoveListener(OnPageStateChanged);
        }

        protected override void OnDestroy()
        {
            RemoveEvent();

            base.OnDestroy();
        }

        //返回按钮
        void OnClickReturn(GameObject go)
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Hall);
        }
        void OnClickLeftButtons(GameObject go)
        {
            int index = 0;
            // Button names must be plain integers. For example, a button named "0" selects state 1
            // and "2" selects state 3. Any other name is ignored.
            if (!System.Int32.TryParse(go.name, out index))
            {
                return;
            }
            HeroManagePageState state = (HeroManagePageState)(index + 1);
            TSingleton<HeroManagePageStateMgr>.GetInstance().ChangeState(state);
        }


        void ShowHero(int heroRoleId)
        {
            HMHeroDisplayInfo heroDisplayInfo = HeroManagePageMgr.GetInstance().GetHeroDisplayInfo(heroRoleId);
	        // For an unknown hero nothing is updated, and the previous hero's display is left in
	        // place.
	        if (null == heroDisplayInfo)
	        {
		        return;
	        }

            // The texture arrives through a callback, so the widget is checked again inside it.
            HeroPictureManager.Instance.GetHeroDefaultSkin(heroRoleId, (tex) =>
            {
                if (texHeroPicture != null)
                {
                    texHeroPicture.mainTexture = tex;
                }
            });

            if (lbHeroName)
            {
                lbHeroName.text = heroDisplayInfo.heroName;
            }

            if (texRareLevel)
            {
                texRareLevel.mainTexture = TextureResMgr.Instance.GetStoreRareLevelTex(RareLevelTextureType.HeroRare, heroDisplayInfo.rareLevel);
            }


	        // starNum counts from one. For example, starNum 3 gives starLevel 2, so only
	        // objStarNum[2] is shown. A starNum of 0, or one above the array length, hides every
	        // marker.
	        int starLevel = heroDisplayInfo.starNum - 1;

            if (objStarNum != null)
            {
                for (int i = 0; i < objStarNum.Length; i++)
                {
                    if (null == objStarNum[i])
                    {
                        continue;
                    }
                    bool bActive = (starLevel == i);
                    objStarNum[i].SetActive(bActive);
                }
            }
        }

        void OnPageStateChanged(HeroManagePageState cur, HeroManagePageState last)
        {
            SetHighlight(cur);
        }


        void SetHighlight(HeroManagePageState curPageState)
        {
            // This is the inverse of OnClickLeftButtons: state 3 maps to highlights[2]. States
            // below 1 or beyond the list are ignored. Only the new entry is set; nothing here
            // clears the previous one.
            int index = (int)curPageState - 1;
            if (index >= 0 && highlights.Count > (index) && highlights[index] != null)
            {
                highlights[index].IsSelected = true;
            }
        }

    }
}
