/*
 * Shows the player's owned heroes grouped by star level in rows of portrait tiles. A hero's star
 * level comes from its count of activated talents and, at five talents, from its five-star PVP
 * count. Each Show waits 0.7 seconds and rebuilds the level dictionary from user data. It then
 * lays out rows with levels packed into the Roots array, dims each row by its position, and plays
 * the effect on tiles of newly promoted heroes. While the panel lives, talent and user-data events
 * update the dictionary or the new-hero list and re-lay the rows if the panel is showing. Hide
 * clears the new-hero marks both here and in the talent system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.GameLogic.UILogic;

namespace selneRo.Project.UIScript
{

    /// <summary>
    /// Plain record of one hero's ID, computed star level and five-star PVP count, used as
    /// dictionary entries and handed to each tile.
    /// </summary>
    public class HeroStarInfo 
    {
        public int HeroID;
        public int StarLevel;
        public int PVPTimes;

        public HeroStarInfo()
        {

        }

        public HeroStarInfo(int heroId, int starLevel, int pvpTimes)
        {
            HeroID = heroId;
            StarLevel = starLevel;
            PVPTimes = pvpTimes;
        }
    }

    public class HeroStarPanel : NGUIBasePanel
    {
        #region Const Field


        #endregion
        #region Public Field
        /// <summary>
        /// Roots needs at least six entries: index 5 holds five-star heroes, and lower levels are
        /// packed downward from index 4.
        /// </summary>
        [SerializeField]
        private Transform[] Roots;		//五叉星的各个根
        [SerializeField]
        private GameObject HeroStarItemPrefab;	//作为五叉星头像的预制

        #endregion
        #region Field

        private bool bInit;
        /// <summary>
        /// 存储用户英雄的数据, key = 英雄星级
        /// </summary>
        private Dictionary<int, List<HeroStarInfo>> mUserHeroDic = new Dictionary<int, List<HeroStarInfo>>();
        /// <summary>
        /// 新出的星级英雄
        /// </summary>
        private List<int> mNewHeroList = new List<int>();
        /// <summary>
        /// Light value per Roots index, taken from XDataHeroStarPanel; it is applied by row
        /// position, not by star level.
        /// </summary>
        private float[] fLightArray;
        /// <summary>
        /// Five-star PVP count that a hero with five talents needs to reach level 5 instead of 4.
        /// </summary>
        private const int MAX_STARS_PVP_TIMES = 100;
        private const int MAX_STAR_LEVEL = 5;

        /// <summary>
        /// 满级英雄标志
        /// </summary>
        private GameObject objFiveStarHeroTag;
        #endregion
        #region UI

        #endregion

        #region Methods

        /// <summary>
        /// 只有当UI第一次调出来之后才会调用
        /// </summary>
        private void Start()
        {
            // Values from an XDataHeroStarPanel replace Roots, the prefab and the light array, and
            // set this component's enabled flag.
            XDataHeroStarPanel data = GetComponent<XDataHeroStarPanel>();
            if (data != null)
            {
                this.enabled = data.enabled;
                Roots = data.Roots;
                HeroStarItemPrefab = data.HeroStarItemPrefab;
                fLightArray = data.ItemLights;
            }
            _Init();
        }

        /// <summary>
        /// Show时需要播放一个HeroStarItem出现的动画
        /// </summary>
        public override void Show()
        {
            base.Show();
            // Layout work waits inside _InitWhenShow, so rows keep their previous content until
            // its delay ends.
            StartCoroutine("_InitWhenShow");
        }

        public override bool Hide()
        {
            // New-hero marks are cleared both here and in the talent system, so the next Show
            // sorts and animates only heroes promoted after this point.
            mNewHeroList.Clear();
            TalentSystem.GetInstance().ClearNewHeroList();
            return base.Hide();
        }

        protected override void OnDestroy()
        {
            // Removing the listeners stops the talent system and user data from calling into a
            // destroyed panel.
            _RemoveListener();
            base.OnDestroy();
        }

        #region Init

        private void _Init()
        {
            _InitComponent();
            _InitListener();
            bInit = true;
        }

        /// <summary>
        /// 初始化逻辑组件
        /// </summary>
        private void _InitComponent()
        {
            var tr = transform;
            // The tag object is shown when no five-star bucket exists; clicking it opens a
            // message.
            objFiveStarHeroTag = tr.Find("Animation/FiveStarHero").gameObject;
            if (objFiveStarHeroTag != null)
            {
                UIEventListener.Get(objFiveStarHeroTag).onClick = _OnClickFiveStarHeroTag;
            }
        }

        /// <summary>
        /// 注册对象监听器
        /// 与数据层，以及逻辑层打交道
        /// </summary>
        private void _InitListener()
        {
            // 监听天赋系统星级是否改变
            TalentSystem.GetInstance().AddHeroStarChangedListener(_NotifyHeroStarChanged);
            // 监听用户数据英雄是否改变
            UserData.GetInstance().AddEventListener("UPDATE_USER_HERO", _OnNotifyUpdateHero);
        }

        /// <summary>
        /// 移除对象监听器
        /// </summary>
        private void _RemoveListener()
        {
            TalentSystem.GetInstance().RemoveHeroStarChangedListener(_NotifyHeroStarChanged);
            UserData.GetInstance().RemoveEventListener("UPDATE_USER_HERO", _OnNotifyUpdateHero);
        }

        private IEnumerator _InitWhenShow()
        {

            yield return new WaitForSeconds(0.7f);
            // The order matters. The dictionary is rebuilt first and rows are laid out from it.
            // Lighting then reaches the tiles just activated, and the effects look those tiles up
            // by hero ID.
            _GetOwnHeroList();

            UpdateHeroList();

            _SetHeroItemLight();

            SetNewHeroStarItemEffect(mNewHeroList);
        }

        /// <summary>
        /// 刷新英雄列表
        /// </summary>
        private void UpdateHeroList()
        {
            // Level 5 always uses Roots[5]. Each lower non-empty level takes the next root down
            // from index 4, so empty levels leave no gap. For example, heroes only at levels 4, 2
            // and 0 go to Roots[4], Roots[3] and Roots[2]. Index then ends at 2, and Roots[1] and
            // Roots[0] are hidden.
            int index = MAX_STAR_LEVEL;
            for (int i = MAX_STAR_LEVEL; i >= 0; i--)
            {
                List<HeroStarInfo> list = _GetHeroListByStarLevel(i);

                if (i == MAX_STAR_LEVEL)
                {
                    // 如果5星英雄都没有
                    if (list != null)
                    {
                        // A level-5 bucket that exists, even one left empty by removals, hides the
                        // tag and lays out Roots[5]. The tag shows only when there is no such
                        // bucket at all.
                        NGUITools.SetActive(objFiveStarHeroTag, false);

                        _ShowHeroList(Roots[MAX_STAR_LEVEL], list);
                    }
                    else
                    {
                        NGUITools.SetActive(objFiveStarHeroTag, true);
                    }
                }
                else
                {
                    if (list != null && list.Count > 0)
                    {
                        index--;
                        // 显示星级英雄
                        if (index >= 0)
                        {
                            _ShowHeroList(Roots[index], list);
                        }
                    }
                }

            }

            // 隐藏未解锁的英雄
            if (index > 0)
            {
                // Rows below the last filled one are deactivated tile by tile; with no heroes at
                // all, Roots[4] down to Roots[0] are hidden.
                for (int i = index - 1; i >= 0; i--)
                {
                    _HideNoUsedHeroItem(Roots[i]);
                }
            }
        }

        /// <summary>
        /// 用于实例化角色星级英雄列表和显示英雄列表
        /// </summary>
        private void _ShowHeroList(Transform root, List<HeroStarInfo> list)
        {
            if (list == null)
            {
                return;
            }

            // Sorting first puts new heroes at the lowest child indexes.
            _SortHeroList(list);

            int count = list.Count;
            UIHelper.PreparePrefab(root, count, HeroStarItemPrefab);


            // 将新英雄置顶
            for (int index = 0; index < count; index++)
            {
                HeroStarInfo info = list[index];
                if (index > root.childCount)
                {
                    break;
                }

                Transform trans = root.GetChild(index);
                // Tiles receive their data through SendMessage, so a child without a HeroStarItem
                // is skipped silently. The depth count - index + 2 gives, for three tiles, 5, 4
                // and 3, so the first tile draws on top.
                trans.SendMessage("UpdateHeroStarItemInfo", info, SendMessageOptions.DontRequireReceiver);

                // 设定深度，确保新的位于最上面
                trans.SendMessage("SetItemDepth", count - index + 2, SendMessageOptions.DontRequireReceiver);
            }

            // The scroll view is looked up on the root's parent. It scrolls back to its start only
            // when new heroes exist, and is then kept inside its bounds either way.
            UIScrollView sv = root.parent.GetComponent<UIScrollView>();
            if(null != sv)
            {
                if(null != mNewHeroList && mNewHeroList.Count > 0)
                    sv.ResetPosition();
                sv.RestrictWithinBounds(true);
            }
        }

        private void _HideNoUsedHeroItem(Transform root)
        {
            if (root == null)
            {
                return;
            }

            int count = root.childCount;

            for (int index = 0; index < count; index++)
            {
                GameObject obj = root.GetChild(index).gameObject;
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// 从客户端拿玩家已拥有的英雄列表
        /// </summary>
        private void _GetOwnHeroList()
        {
            // A null list returns before clearing, so the previous dictionary stays in use.
            IList<CharHeroData> ownedHeroList = UserData.GetInstance().CanUseHeroList;
            if (ownedHeroList == null)
            {
                return;
            }

            // Clearing and re-adding rebuilds every bucket and drops heroes that are no longer in
            // the list.
            mUserHeroDic.Clear();

            // 先玩家拥有的英雄进行归类
            for (int i = 0, count = ownedHeroList.Count; i < count; i++)
            {
                CharHeroData hero = ownedHeroList[i];
                if (hero == null)
                {
                    continue;
                }
                else
                {
                    int heroID = hero.hero_id;
                    int actiededsCount = hero.ActivedTalentList.Count;
                    int pvpTimes = hero.FiveStarsPVPTime;
                    // Example: five activated talents with 40 PVP games give level 4, five talents
                    // with 100 games give level 5, and three talents give level 3.
                    int starLevel = _GetStarLevel(actiededsCount,pvpTimes);

                    // 为每个英雄步情况保存数据
                    _ModifyHeroInDic(starLevel, heroID, pvpTimes);
                }
            }
        }

        private void SetNewHeroStarItemEffect(List<int> list)
        {
            if (list == null || list.Count < 0)
            {
                return;
            }
            for (int i = 0, count = list.Count; i < count; i++)
            {
                int heroId = list[i];
                // Only the first active tile with the ID is found, and its effect plays with no
                // delay.
                HeroStarItem heroStarItem = _GetHeroStarItemByHeroID(heroId);
                if (heroStarItem != null)
                {
                    heroStarItem.PlayEffectAnimation(0);
                }
            }
        }

        /// <summary>
        /// 设置英雄光感
        /// </summary>
        private void _SetHeroItemLight()
        {
            // Roots and light values pair by index up to the shorter array, so a row's light
            // depends on its packed position. Inactive tiles are skipped and keep their earlier
            // light.
            for (int i = 0, length = Roots.Length, iLength = fLightArray.Length; i < length && i < iLength; i++)
            {

                if (Roots[i].childCount > 0)
                {
                    int itemCount = Roots[i].childCount;
                    for (int item = 0; item < itemCount; item++)
                    {
                        Transform itemTrans = Roots[i].GetChild(item);
                        if (itemTrans.gameObject.activeSelf)
                        {
                            itemTrans.SendMessage("SetItemLight", fLightArray[i], SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }

        private HeroStarItem _GetHeroStarItemByHeroID(int heroId)
        {
            if(Roots == null)
            {
                return null;
            }

            for(int i= 0, count = Roots.Length; i < count; i++)
            {
                int childCount = Roots[i].childCount;
                for(int j = 0; j < childCount; j++)
                {
                    Transform tran = Roots[i].GetChild(j);
                    // Hidden tiles are skipped, so tiles left in rows hidden by UpdateHeroList
                    // never match.
                    if (tran.gameObject.activeInHierarchy)
                    {
                        HeroStarItem item = tran.GetComponent<HeroStarItem>();
                        if (item != null && item.CurrentHeroID == heroId)
                        {
                            return item;
                        }

                    }
                }
            }
            return null;
        }
        #endregion

        #region Logic


        private CharHeroData _GetCharHeroDataByHeroID(int heroId)
        {
            IList<CharHeroData> ownedHeroList = UserData.GetInstance().CanUseHeroList;
            if (ownedHeroList == null)
            {
                return null;
            }

            for (int i = 0, count = ownedHeroList.Count; i < count; i++)
            {
                CharHeroData hero = ownedHeroList[i];
                if (hero == null)
                {
                    continue;
                }
                else
                {
                    if (hero.hero_id == heroId)
                    {
                        return hero;
                    }
                }
            }
            return null;
        }

        private List<HeroStarInfo> _GetHeroListByStarLevel(int starLevel)
        {
            // Returns null for an empty dictionary, a level above 5 or a missing key; an existing
            // bucket can still be an empty list.
            if (mUserHeroDic == null || mUserHeroDic.Count <= 0 || starLevel > MAX_STAR_LEVEL)
            {
                return null;
            }

            if (mUserHeroDic.ContainsKey(starLevel))
            {
                return mUserHeroDic[starLevel];
            }

            return null;
        }

        private int _GetStarLevel(int activedsCount,int pvpTimes = 0)
        {
            // Levels run from 0 to 5, and any count of five or more becomes 4 or 5.
            if (activedsCount >= 5)
            {
                if (pvpTimes >= MAX_STARS_PVP_TIMES)
                {
                    return 5;
                }
                else
                {
                    return 4;
                }
            }
            else
            {
                return activedsCount;
            }
        }

        /// <summary>
        /// 遍历字典，判断指定heroid是否存在
        /// </summary>
        private bool _CheckIsExistByAll(int heroId)
        {
            if (mUserHeroDic == null || mUserHeroDic.Count == 0)
            {
                return false;
            }

            foreach (KeyValuePair<int, List<HeroStarInfo>> pair in mUserHeroDic)
            {
                for (int i = 0, count = pair.Value.Count; i < count; i++)
                {
                    if (pair.Value[i].HeroID == heroId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private HeroStarInfo _GetHeroStarInfoByHeroID(int heroId)
        {
            if (mUserHeroDic == null || mUserHeroDic.Count == 0)
            {
                return null;
            }

            // Every bucket is searched because the hero's stored level may differ from the level
            // being added.
            foreach (KeyValuePair<int, List<HeroStarInfo>> pair in mUserHeroDic)
            {
                for (int i = 0, count = pair.Value.Count; i < count; i++)
                {
                    if (pair.Value[i].HeroID == heroId)
                    {
                        return pair.Value[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 保存下数据，也会对原有的数据做修改
        /// </summary>
        private void _ModifyHeroInDic(int starLevel, int heroId, int pvpTimes)
        {
            // Both branches end the same way. The bucket for the new level exists, any earlier
            // entry for the hero is removed from the bucket its StarLevel names, and a fresh entry
            // is added. Example: hero 12 moving from 3 to 4 stars leaves bucket 3 without it,
            // possibly empty, and is appended to bucket 4.
            if (mUserHeroDic.ContainsKey(starLevel))
            {
                HeroStarInfo oldInfo = _GetHeroStarInfoByHeroID(heroId);
                // 全新的数据
                if (oldInfo == null)
                {
                    HeroStarInfo info = new HeroStarInfo(heroId, starLevel, pvpTimes);
                    mUserHeroDic[starLevel].Add(info);
                }
                else
                {
                    _RemoveHeroByHeroStarInfo(oldInfo);
                    // 二次修改数据
                    HeroStarInfo info = new HeroStarInfo(heroId, starLevel, pvpTimes);
                    mUserHeroDic[starLevel].Add(info);
                }

            }
            else
            {
                mUserHeroDic.Add(starLevel, new List<HeroStarInfo>());

                HeroStarInfo oldInfo = _GetHeroStarInfoByHeroID(heroId);
                // 全新的数据
                if (oldInfo == null)
                {
                    HeroStarInfo info = new HeroStarInfo(heroId, starLevel, pvpTimes);
                    mUserHeroDic[starLevel].Add(info);
                }
                else
                {
                    _RemoveHeroByHeroStarInfo(oldInfo);
                    // 二次修改数据
                    HeroStarInfo info = new HeroStarInfo(heroId, starLevel, pvpTimes);
                    mUserHeroDic[starLevel].Add(info);
                }
            }
        }

        private void _RemoveHeroByHeroStarInfo(HeroStarInfo info)
        {
            if (info == null || mUserHeroDic == null || mUserHeroDic.Count <= 0)
            {
                return;
            }
            int starLevel = info.StarLevel;
            int heroID = info.HeroID;


            if (mUserHeroDic.ContainsKey(starLevel))
            {
                // The break matters because Remove shifts the list while count stays cached; only
                // the first match is removed before the loop ends.
                for (int i = 0, count = mUserHeroDic[starLevel].Count; i < count; i++)
                {
                    if (mUserHeroDic[starLevel][i].HeroID == heroID)
                    {
                        mUserHeroDic[starLevel].Remove(mUserHeroDic[starLevel][i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 对list进行排序
        /// </summary>
        private void _SortHeroList(List<HeroStarInfo> list)
        {
            if(list == null || list.Count < 0)
            {
                return;
            }
            // New heroes come first, then each group is ordered by ascending HeroID. Example: with
            // new list {30}, IDs 10, 30, 20 sort to 30, 10, 20.
            list.Sort((HeroStarInfo h1, HeroStarInfo h2) => {

                bool isNewH1 = mNewHeroList.Contains(h1.HeroID) ? true : false;
                bool isNewH2 = mNewHeroList.Contains(h2.HeroID) ? true : false;
                if (isNewH1)
                {
                    if (isNewH2)
                    {
                        if (h1.HeroID > h2.HeroID)
                        {
                            return 1;
                        }
                        else if (h1.HeroID == h2.HeroID)
                        {
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (isNewH2)
                    {
                        return 1;
                    }
                    else
                    {
                        if (h1.HeroID > h2.HeroID)
                        {
                            return 1;
                        }
                        else if (h1.HeroID == h2.HeroID)
                        {
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
            });
        }


        #endregion

        #region UI事件

        #endregion

        #region Notify

        /// <summary>
        /// 广播英雄星级改变事件，表示需要刷新数据列表
        /// </summary>
        private void _NotifyHeroStarChanged(int heroId) {
            // The star level is recomputed from user data rather than taken from the event.
            int starLevel = _GetHeroStarLevel(heroId);

            _ModifyHeroInDic(starLevel, heroId, _GetHeroMaxStarPVPTimes(heroId));
            // The hero is marked new without duplicates. Rows are re-laid only while the panel is
            // shown, and relighting and effects wait for the next Show.
            if (!mNewHeroList.Contains(heroId))
            {
                mNewHeroList.Add(heroId);
            }
            if (IsShow)
                UpdateHeroList();
        }

        private void _OnNotifyUpdateHero(object sender, EventArgs param)
        {
            // Only the new-hero marks are taken from the talent system. The dictionary is not
            // rebuilt here, so a refresh changes sort order but not the level grouping.
            IList<int> newHerosList = TalentSystem.GetInstance().NewHeroList;
            for (int i = 0, count = newHerosList.Count; i < count; i++)
            {
                _UpdateNewHeroList(newHerosList[i]);
            }
            if (IsShow)
                UpdateHeroList();

        }

        #endregion

        #region Assist

        private int _GetHeroStarLevel(int heroId)
        {
            int starLevel = 0;

            CharHeroData hero = UserData.GetInstance().GetHeroByHeroID(heroId);
            if (hero == null)
            {
                return 0;
            }

            List<int> acitivedList = hero.ActivedTalentList;
            if (acitivedList != null)
            {
                int itemCount = acitivedList.Count;

                // This applies the same rule as _GetStarLevel, except that only exactly five
                // talents gives 4 or 5. A hero that is not found, or has no talent list, gives 0.
                if (itemCount == MAX_STAR_LEVEL)
                {
                    if (hero.FiveStarsPVPTime >= MAX_STARS_PVP_TIMES)
                    {
                        starLevel = 5;
                    }
                    else
                    {
                        starLevel = 4;
                    }
                }
                else
                {
                    starLevel = itemCount;
                }
            }

            return starLevel;
        }

        private int _GetHeroMaxStarPVPTimes(int heroId)
        {
            CharHeroData charHero = UserData.GetInstance().GetHeroByHeroID(heroId);
            if (charHero == null)
            {
                return 0;
            }

            return charHero.FiveStarsPVPTime;
        }

        private void _OnClickFiveStarHeroTag(GameObject go)
        {
            // The message text is UI string 17, shown in the shared OK panel with the long tip
            // type.
            string message = UIStringHelper.GetUIStringInfo(17);
            MessageOKPanel panel = PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab);
            panel.ShowMessage(message, MessageTipType.Long);
        }

        private void _UpdateNewHeroList(int heroId)
        {
            // Duplicates are ignored so each hero is listed once among the new heroes.
            if (!mNewHeroList.Contains(heroId))
            {
                mNewHeroList.Add(heroId);
            }
        }

        #endregion

        #endregion
    }
}
