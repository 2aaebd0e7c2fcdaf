/*
 * Shows the player's rank on two tracks, Honor and God, and animates any change since it was last
 * shown. On Show the panel initializes itself once. It pushes the current user values to every
 * rank item, picks the track from the combat map mode, and plays an animation. The animation comes
 * from comparing the static snapshots currentHonorValue and currentGodValue with UserData. The
 * snapshots are static and taken only on the first init of any instance, and each change animation
 * updates them, so the next show compares against the value last shown. Levels come in groups of
 * three stars, which GetStarLevel, GetFirstStarLevel and GetHonorLevel compute. PlayerRankType
 * fills one medal entry from a data row and dims or restores it, and AdjustScreenSize_SHI enlarges
 * a root transform on wide screens.
 */
using System;
using System.Collections;
using UnityEngine;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using UILogicEventDefine = selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent;
using selneRo.Project.Helper;

namespace selneRo.Project.UIScript
{
    public class PlayerRankPanel : NGUIBasePanel
    {
        /// <summary>
        /// Kind of rank change between two values, chosen by GetRankChangeType and turned into
        /// animations by PlayHonorRankChangeAnimation.
        /// </summary>
        public enum RankChangeDefine
        {
            None = 0,
            Degrade = 1,
            Upgrade_1To2 = 2,
            Upgrade_2To3 = 3,
            Demote = 4,
            Promote = 5,
            PromoteAndUpgrade = 6,
            PromoteKing = 7,
        }

        /// <summary>
        /// GetRankStateType returns InitEnter when the value differs from the snapshot,
        /// SwitchNormal when it matches, and None for any other rank type.
        /// </summary>
        public enum RankStateDefine
        {
            None = 0,
            InitEnter = 1,
            SwitchNormal = 2,
            SwitchKing = 3,
        }

        /// <summary>
        /// Filled only from the XDataPlayerRankPanel component in InitComponent, one entry per
        /// configured rank item.
        /// </summary>
        private PlayerRankItem[] mRankItems;
        /// <summary>
        /// Static, so it is shared by every instance of the panel and read by the switch button to
        /// pick the other track.
        /// </summary>
        public static PlayerRankTypeDefine currentType { get; private set; }
        /// <summary>
        /// Honor value at the last shown change, compared with UserData to decide whether to play a
        /// change animation.
        /// </summary>
        public static int currentHonorValue { get; private set; }
        public static int currentGodValue { get; private set; }
        /// <summary>
        /// Static guard so the snapshots above are taken only once for all panel instances.
        /// </summary>
        private static bool mIsInit = false;


        /// <summary>
        /// Per instance, limits OnInitUserInfo to a single refresh.
        /// </summary>
        private bool mIsOnce = false;
        private bool mInit = false;
        private Collider mSwitchCollider;
        /// <summary>
        /// Shield collider that is enabled while a switch animation runs to block input, then
        /// disabled again by DelayOpenSwitchButton.
        /// </summary>
        private Collider mBlockCollider;
        private UITexture mPromoteMedalTex;
        private UITexture mUpgradeMedalTex;
        private UITexture[] mStarsTex;

        private Animation mAnimation;
        /// <summary>
        /// Clip names played on mAnimation through UIAnimationHelper.
        /// </summary>
        private string mInitEnterAnim = "RankAnimation";
        private string mSwitchNormalAnim = "RankAnimation2";
        private string mUpgradeTo2Anim = "RankMedalAnimation";
        private string mUpgradeTo3Anim = "RankMedalAnimation2";
        private string mPromoteHonorAnim = "HonorBreachAnimation";
        private string mPromoteGodAnim = "GodBreachAnimation";

        static PlayerRankPanel()
        {
        }

        /// <summary>
        /// Init must run before InitShow, because InitShow reads mRankItems and the animation
        /// references that Init sets up.
        /// </summary>
        public override void Show()
        {
            base.Show();
            if (!mInit)
            {
                Init();
            }
            InitShow();
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        protected override void OnDestroy()
        {
            RemoveListener();
            base.OnDestroy();
        }

        /// <summary>
        /// Order matters: the data is pushed to the items before the switch, and the animation is
        /// chosen last from the snapshots.
        /// </summary>
        private void InitShow()
        {
            SetRankData();

            var rankType = GetRankType();
            SwitchType(rankType, false);

            PlayRankAnimation(rankType);
        }

        #region Init
        private void Init()
        {
            // Resets the shared type to God on each new instance, so a first SwitchType call with
            // God skips the item loop and only raises the event.
            currentType = PlayerRankTypeDefine.God;
            InitStaticData();
            InitComponent();
            InitListener();

            mInit = true;
            // Runs after InitStaticData, so on the very first init the snapshot equals the current
            // value and nothing is reported. A later instance compares with the older static
            // snapshot.
            statisticsLevelChange();
        }

        /// <summary>
        /// Reports a level-up to the third-party platform only for the two listed channel types,
        /// and only when the honor snapshot differs from the current honor value.
        /// </summary>
        private void statisticsLevelChange()
        {
            if (ThirdPtfMgr.Instance.GetChannelType() == (int)ThirdPtfPlatform.BaiDu || 
                ThirdPtfMgr.Instance.GetChannelType() == (int)ThirdPtfPlatform.Pptv)
            {
                if (currentHonorValue != UserData.GetInstance().charHonorValue)
                {
                    ThirdPtfMgr.Instance.EventNotifyLevelUpChar(UserData.GetInstance().accountId + string.Empty,
                        UserData.GetInstance().charHonorValue + string.Empty);
                }
            }
        }

        /// <summary>
        /// Takes the snapshot once per run of the program, because mIsInit is static. Later calls,
        /// including the one in OnInitUserInfo, change nothing.
        /// </summary>
        private void InitStaticData()
        {
            if (!mIsInit)
            {
                currentHonorValue = UserData.GetInstance().charHonorValue;
                currentGodValue = UserData.GetInstance().charGodValue;
                mIsInit = true;
            }

        }

        /// <summary>
        /// Collects the rank items from XData, adding a PlayerRankItem where the object lacks one.
        /// It then finds the animation, switch button, medal, star and shield objects by path under
        /// this transform, leaving any reference null when its path is absent.
        /// </summary>
        private void InitComponent()
        {
            XDataPlayerRankPanel xData = this.GetComponent<XDataPlayerRankPanel>();
            if (xData != null)
            {
                this.enabled = xData.enabled;
                int len = xData.rankItems.Length;
                mRankItems = new PlayerRankItem[len];
                for (int i = 0; i < len; i++)
                {
                    mRankItems[i] = xData.rankItems[i].GetComponent<PlayerRankItem>();
                    if (mRankItems[i] == null)
                    {
                        mRankItems[i] = xData.rankItems[i].AddComponent<PlayerRankItem>() as PlayerRankItem;
                    }
                }
            }

            Transform mThisTra = this.transform;
            Transform child = mThisTra.Find("Animation");
            if (child != null)
            {
                mAnimation = child.animation;
            }

            child = mThisTra.Find("Animation/ChangeButton");
            if(child != null)
            {
                mSwitchCollider = child.collider;
                // The switch button's click handler toggles between Honor and God.
                UIEventListener.Get(child.gameObject).onClick = OnClickSwitchType;
            }

            child = mThisTra.Find("Animation/Medal/Medal/HonorMedal");
            if(child != null)
            {
                mPromoteMedalTex = child.GetComponent<UITexture>();
            }

            child = mThisTra.Find("Animation/Medal_1/Medal/HonorMedal");
            if (child != null)
            {
                mUpgradeMedalTex = child.GetComponent<UITexture>();
            }

            child = mThisTra.Find("Animation/Medal_1/Medal/HonorMedal");
            if (child != null)
            {
                mUpgradeMedalTex = child.GetComponent<UITexture>();
            }

            // Three star slots, filled from the Rank_Star, Rank_Star_2 and Rank_Star_3 children. A
            // slot stays null if its child is missing, and later loops skip null slots.
            mStarsTex = new UITexture[3];
            child = mThisTra.Find("Animation/Medal_1/Medal/Rank_Star");
            if(child != null)
            {
                mStarsTex[0] = child.GetComponent<UITexture>();
            }

            child = mThisTra.Find("Animation/Medal_1/Medal/Rank_Star_2");
            if (child != null)
            {
                mStarsTex[1] = child.GetComponent<UITexture>();
            }

            child = mThisTra.Find("Animation/Medal_1/Medal/Rank_Star_3");
            if (child != null)
            {
                mStarsTex[2] = child.GetComponent<UITexture>();
            }

            child = mThisTra.Find("Animation/Shield");
            if(child)
            {
                mBlockCollider = child.collider;
            }
        }

        private void InitListener()
        {
        }
        #endregion

        #region Destroy
        private void RemoveListener()
        {
        }
        #endregion

        /// <summary>
        /// Tells each rank item to switch only when the type actually changes. The TypeChanged UI
        /// event is raised on every call, even when the type is unchanged.
        /// </summary>
        public void SwitchType(PlayerRankTypeDefine type, bool bAnim)
        {
            if (currentType != type)
            {
                for (int i = 0, len = mRankItems.Length; i < len; i++)
                {
                    mRankItems[i].SwitchType(type, bAnim);
                }
                currentType = type;
            }

            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EVENT_GameSceneHonorRank_TypeChanged, type);
        }

        /// <summary>
        /// Started by name from OnClickSwitchType. After the delay it gives input back to the
        /// switch button and removes the shield.
        /// </summary>
        private IEnumerator DelayOpenSwitchButton(float time)
        {
            yield return new WaitForSeconds(time);
            mSwitchCollider.enabled = true;
            mBlockCollider.enabled = false;
        }

        /// <summary>
        /// Pushes the raw honor and god values from UserData to every rank item. The items take
        /// ints here and resolve their own data.
        /// </summary>
        public void SetRankData()
        {
            var honorValue = UserData.GetInstance().charHonorValue;
            BroadHonorData(honorValue);

            var godValue = UserData.GetInstance().charGodValue;
            BroadGodData(godValue);
        }

        #region BroadHonorData
        private void BroadHonorData(int honorValue)
        {
            for (int i = 0, len = mRankItems.Length; i < len; i++)
            {
                mRankItems[i].SetHonorData(honorValue);
            }
        }
        #endregion

        #region BroadGodData
        private void BroadGodData(int godValue)
        {
            for (int i = 0, len = mRankItems.Length; i < len; i++)
            {
                mRankItems[i].SetGodData(godValue);
            }
        }
        #endregion

        public void PlayRankAnimation(PlayerRankTypeDefine type)
        {
            PlayHonorRankAnimation(type);
        }

        /// <summary>
        /// For each track, a value that differs from its snapshot plays a change animation, and an
        /// unchanged value plays the plain switch clip.
        /// </summary>
        private void PlayHonorRankAnimation(PlayerRankTypeDefine type)
        {
            RankStateDefine stateType = RankStateDefine.None;
            if (type == PlayerRankTypeDefine.Honor)
            {
                stateType = GetRankStateType(type, UserData.GetInstance().charHonorValue);
                // @数据改变，播放转换动画
                if (stateType == RankStateDefine.InitEnter)
                {
                    // The old row comes from the snapshot and the new row from the current value.
                    // The track's max level is passed so that reaching the top can be told apart.
                    RankChangeDefine rankChangeType = GetRankChangeType(GetHonorDataByHonorValue(currentHonorValue), currentHonorValue,
                      GetPlayerHonorData(), UserData.GetInstance().charHonorValue, PlayerHonorDataManager.GetInstance().MaxLevel);
                    // The snapshot moves forward before playing, so showing the panel again with
                    // the same value plays only the switch clip.
                    currentHonorValue = UserData.GetInstance().charHonorValue;
                    PlayHonorRankChangeAnimation(rankChangeType, type);
                }
                else if (stateType == RankStateDefine.SwitchNormal)
                {
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, mSwitchNormalAnim);
                }
            }
            else if (type == PlayerRankTypeDefine.God)
            {
                stateType = GetRankStateType(type, UserData.GetInstance().charGodValue);
                // @数据改变，播放转换动画
                if (stateType == RankStateDefine.InitEnter)
                {
                    RankChangeDefine rankChangeType = GetRankChangeType(GetGodDataByValue(currentGodValue), currentGodValue,
                      GetPlayerGodData(), UserData.GetInstance().charGodValue , PlayerHonorDataManager.GetInstance().MaxGodLevel);
                    // Same snapshot update as the Honor branch, for the God value.
                    currentGodValue = UserData.GetInstance().charGodValue;
                    PlayHonorRankChangeAnimation(rankChangeType, type);

                }
                else if (stateType == RankStateDefine.SwitchNormal)
                {
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, mSwitchNormalAnim);
                }
            }
        }

        /// <summary>
        /// Example: with a snapshot of 120 and a current Honor value of 150 this returns InitEnter,
        /// and with 120 it returns SwitchNormal.
        /// </summary>
        private RankStateDefine GetRankStateType(PlayerRankTypeDefine type, int value)
        {
            if (type == PlayerRankTypeDefine.Honor)
            {
                if (value != currentHonorValue)
                {
                    return RankStateDefine.InitEnter;
                }
                else
                {
                    return RankStateDefine.SwitchNormal;
                }
            }
            else if (type == PlayerRankTypeDefine.God)
            {
                if (value != currentGodValue)
                {
                    return RankStateDefine.InitEnter;
                }
                else
                {
                    return RankStateDefine.SwitchNormal;
                }
            }
            return RankStateDefine.None;
        }

        /// <summary>
        /// Does nothing when no Animation component was found. Upgrade and promote cases first set
        /// the medal and star textures that the clips reveal, then play the clips.
        /// </summary>
        private void PlayHonorRankChangeAnimation(RankChangeDefine type, PlayerRankTypeDefine rankType)
        {
            if (mAnimation != null)
            {
                switch (type)
                {
                    case RankChangeDefine.None:
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, mInitEnterAnim);
                        break;
                    case RankChangeDefine.Degrade:
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, mInitEnterAnim);
                        break;
                    case RankChangeDefine.Upgrade_1To2:
                        SetUpgradeAnimationInfo(rankType);
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, mUpgradeTo2Anim);
                        break;
                    case RankChangeDefine.Upgrade_2To3:
                        SetUpgradeAnimationInfo(rankType);
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, mUpgradeTo3Anim);
                        break;
                    case RankChangeDefine.Demote:
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, mInitEnterAnim);
                        break;
                    case RankChangeDefine.Promote:
                        SetPromoteAnimationInfo(rankType);
                        if (rankType == PlayerRankTypeDefine.Honor)
                        {
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mPromoteHonorAnim);
                        }
                        else if (rankType == PlayerRankTypeDefine.God)
                        {
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mPromoteGodAnim);
                        }
                        break;
                    case RankChangeDefine.PromoteAndUpgrade:
                        SetPromoteAnimationInfo(rankType);
                        SetUpgradeAnimationInfo(rankType);
                        if (rankType == PlayerRankTypeDefine.Honor)
                        {
                            string[] animationNames = new string[2];
                            animationNames[0] = mPromoteHonorAnim;
                            animationNames[1] = mUpgradeTo2Anim;
                            // The promote clip and the upgrade-to-two-stars clip are queued in
                            // that order, with a 1f argument passed to the queue.
                            UIAnimationHelper.Instance.PlayAnimationQueue(mAnimation, 1f, animationNames);
                        }
                        else if (rankType == PlayerRankTypeDefine.God)
                        {
                            string[] animationNames = new string[2];
                            animationNames[0] = mPromoteGodAnim;
                            animationNames[1] = mUpgradeTo2Anim;
                            UIAnimationHelper.Instance.PlayAnimationQueue(mAnimation, 1f, animationNames);
                        }
                        break;
                    case RankChangeDefine.PromoteKing:
                        SetPromoteAnimationInfo(rankType);

                        if (rankType == PlayerRankTypeDefine.Honor)
                        {
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mPromoteHonorAnim);
                        }
                        else if (rankType == PlayerRankTypeDefine.God)
                        {
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mPromoteGodAnim);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the current row's Icon as an image id and looks up its image names. It then sets
        /// the upgrade medal and all three star slots, using the same star image for each. Honor
        /// and God use different texture getters, and nothing is set if parsing or lookup fails.
        /// </summary>
        private void SetUpgradeAnimationInfo(PlayerRankTypeDefine type)
        {
            string MedalIconName = string.Empty;
            string StarIconName = string.Empty;
            int iconId = 0;

            if (type == PlayerRankTypeDefine.Honor)
            {
                if (int.TryParse(GetPlayerHonorData().Icon, out iconId))
                {
                    HonorImageData HonorData = null;
                    if(HonorDataImageManager.GetInstance().GetImageDateByID(iconId, ref HonorData))
                    {
                        MedalIconName = HonorData.MedalImageName;
                        StarIconName = HonorData.StarImageName;
                        if (mUpgradeMedalTex != null)
                        {
                            mUpgradeMedalTex.mainTexture = HonorImageManager.Instance.GetHonorMedelTexture(MedalIconName);
                        }

                        for (int i = 0, len = mStarsTex.Length; i < len; i++)
                        {
                            if (mStarsTex[i] != null)
                            {
                                mStarsTex[i].mainTexture = HonorImageManager.Instance.GetHonorStarTexture(StarIconName);

                            }
                        }
                    }                    
                }
            }
            else if (type == PlayerRankTypeDefine.God)
            {
                if (int.TryParse(GetPlayerGodData().Icon, out iconId))
                {
                    HonorImageData HonorData = null;
                    if(HonorDataImageManager.GetInstance().GetImageDateByID(iconId, ref HonorData))
                    {
                        MedalIconName = HonorData.MedalImageName;
                        StarIconName = HonorData.StarImageName;
                        if (mUpgradeMedalTex != null)
                        {
                            mUpgradeMedalTex.mainTexture = HonorImageManager.Instance.GetGodMedelTexture(MedalIconName);
                        }

                        for (int i = 0, len = mStarsTex.Length; i < len; i++)
                        {
                            if (mStarsTex[i] != null)
                            {
                                mStarsTex[i].mainTexture = HonorImageManager.Instance.GetGodStarTexture(StarIconName);
                            }
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Sets the promote medal to the first-star level of the previous three-level group.
        /// Example: current level 7 gives GetHonorLevel(7, -1, 1, max) = 6 + 0 - 3 = 3, whose row
        /// supplies the icon.
        /// </summary>
        private void SetPromoteAnimationInfo(PlayerRankTypeDefine type)
        {
            if (type == PlayerRankTypeDefine.Honor)
            {
                int curLevel = PlayerHonorDataManager.GetInstance().GetLevelByHonorValue(UserData.GetInstance().charHonorValue);
                int maxLevel = PlayerHonorDataManager.GetInstance().MaxLevel;
                int promoteLevel = GetHonorLevel(curLevel, -1, 1, maxLevel);
                PlayerHonorData promoteData = PlayerHonorDataManager.GetInstance().GetLevelData(promoteLevel);
                if (promoteData != null)
                {
                    if (mPromoteMedalTex != null)
                    {
                        int IconId = 0;
                        if (int.TryParse(promoteData.Icon, out IconId))
                        {
                            mPromoteMedalTex.mainTexture = HonorImageManager.Instance.GetHonorMedelTexture(GetMedalIconName(type, IconId));
                        }
                    }
                }
            }
            else if (type == PlayerRankTypeDefine.God)
            {
                int curLevel = PlayerHonorDataManager.GetInstance().GetGodLevelByValue(UserData.GetInstance().charGodValue);
                int maxLevel = PlayerHonorDataManager.GetInstance().MaxGodLevel;
                int promoteLevel = GetHonorLevel(curLevel, -1, 1, maxLevel);
                PlayerHonorData promoteData = PlayerHonorDataManager.GetInstance().GetGodDataByLevel(promoteLevel);
                if (promoteData != null)
                {
                    if (mPromoteMedalTex != null)
                    {
                        int IconId = 0;
                        if (int.TryParse(promoteData.Icon, out IconId))
                        {
                            mPromoteMedalTex.mainTexture = HonorImageManager.Instance.GetGodMedelTexture(GetMedalIconName(type, IconId));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// God is chosen only for the CmGod map mode, and every other mode shows Honor.
        /// </summary>
        private PlayerRankTypeDefine GetRankType()
        {
            var combatType = CombatDataRemoteManager.GetInstance().MapMode;
            if (combatType == CombatMapMode.CmGod)
            {
                return PlayerRankTypeDefine.God;
            }
            else
            {
                return PlayerRankTypeDefine.Honor;
            }
        }

        /// <summary>
        /// A drop in value gives Demote when the zone drops and Degrade when only the level drops.
        /// A rise that enters a new zone gives PromoteAndUpgrade when the new level is past its
        /// first star. At the first star of a new zone, the max level gives PromoteKing, or None
        /// when the old value was 0, and any other level gives Promote.
        /// </summary>
        private RankChangeDefine GetRankChangeType(PlayerHonorData data, int value, PlayerHonorData newData, int newValue, int maxLevel)
        {
            RankChangeDefine rankChange = RankChangeDefine.None;
            if (value > newValue)
            {
                if (data.ZoneLevel > newData.ZoneLevel)
                {
                    rankChange = RankChangeDefine.Demote;
                }
                else if (data.HonorLevel > newData.HonorLevel)
                {
                    rankChange = RankChangeDefine.Degrade;
                }
                else
                {
                    rankChange = RankChangeDefine.None;
                }
            }
            else if (value < newValue)
            {
                if (data.ZoneLevel < newData.ZoneLevel)
                {
                    if (GetStarLevel(newData.HonorLevel) > 1)
                    {
                        rankChange = RankChangeDefine.PromoteAndUpgrade;
                    }
                    else
                    {
                        if (newData.HonorLevel == maxLevel)
                        {
                            if (value == 0)
                            {
                                rankChange = RankChangeDefine.None;
                            }
                            else
                            {
                                rankChange = RankChangeDefine.PromoteKing;
                            }
                        }
                        else
                        {
                            rankChange = RankChangeDefine.Promote;
                        }
                    }
                }
                else if (data.HonorLevel < newData.HonorLevel)
                {
                    if (newData.HonorLevel == maxLevel)
                    {
                        rankChange = RankChangeDefine.None;
                    }
                    else
                    {
                        if (GetStarLevel(newData.HonorLevel) == 2)
                        {
                            rankChange = RankChangeDefine.Upgrade_1To2;
                        }
                        else if (GetStarLevel(newData.HonorLevel) == 3)
                        {
                            rankChange = RankChangeDefine.Upgrade_2To3;
                        }
                    }
                }
                else
                {
                    rankChange = RankChangeDefine.None;
                }
            }
            else
            {
                rankChange = RankChangeDefine.None;
            }
            return rankChange;
        }

        /// <summary>
        /// Row for the current honor value, resolved through the data manager each time it is
        /// called.
        /// </summary>
        public static PlayerHonorData GetPlayerHonorData()
        {
            return PlayerHonorDataManager.GetInstance().GetLevelDataByHonorValue(
                UserData.GetInstance().charHonorValue);
        }

        public static PlayerHonorData GetPlayerGodData()
        {
            return PlayerHonorDataManager.GetInstance().GetGodDataByValue(
                UserData.GetInstance().charGodValue);
        }

        /// <summary>
        /// Levels run in groups of three, so star = level % 3 + 1. Example: levels 3, 4 and 5 give
        /// stars 1, 2 and 3, and level 6 starts again at 1.
        /// </summary>
        public static int GetStarLevel(int Level)
        {
            return Level % 3 + 1;
        }

        private PlayerHonorData GetHonorDataByHonorValue(int honorValue)
        {
            return PlayerHonorDataManager.GetInstance().GetLevelDataByHonorValue(honorValue);
        }

        private PlayerHonorData GetGodDataByValue(int value)
        {
            return PlayerHonorDataManager.GetInstance().GetGodDataByValue(value);
        }

        private int GetZoneLevelByHonorValue(int honorValue)
        {
            PlayerHonorData data = GetHonorDataByHonorValue(honorValue);
            if (data != null)
            {
                return data.ZoneLevel;
            }
            return 0;
        }

        /// <summary>
        /// True when the honor value reaches the MinLimitation of the max level's row.
        /// </summary>
        private bool IsKing()
        {
            var isKing = false;
            if (UserData.GetInstance().charHonorValue >= PlayerHonorDataManager.GetInstance().GetLevelData(PlayerHonorDataManager.GetInstance().MaxLevel).MinLimitation)
            {
                isKing = true;
            }
            else
            {
                isKing = false;
            }
            return isKing;
        }

        /// <summary>
        /// Steps nextLevel groups of three from the first star of level's group, then adds nextStar
        /// - 1. Out-of-range results log an error and are clamped. Example: level 1, nextLevel -1,
        /// nextStar 1 gives 0 - 3 = -3, so the result is 0. A result above maxLevel becomes
        /// maxLevel.
        /// </summary>
        public static int GetHonorLevel(int level, int nextLevel, int nextStar, int maxLevel)
        {
            int firstStarLevel = GetFirstStarLevel(level);
            int newLevel = firstStarLevel + (nextStar - 1) + 3 * nextLevel;
            if (newLevel >= 0 && newLevel <= maxLevel)
            {
                return newLevel;
            }
            Debug.LogError("The Level is error!");
            if (newLevel > maxLevel)
            {
                return maxLevel;
            }
            return 0;
        }

        /// <summary>
        /// Example: level 7 gives 7 - 1 = 6, the first level of its group of three.
        /// </summary>
        public static int GetFirstStarLevel(int level)
        {
            return level - (level % 3);
        }

        /// <summary>
        /// Returns an empty string when no image data exists for the id. The type argument does not
        /// change the lookup.
        /// </summary>
        public static string GetMedalIconName(PlayerRankTypeDefine type, int iconId)
        {
            string MedalIconName = string.Empty;
            HonorImageData HonorData = null;
            if (HonorDataImageManager.GetInstance().GetImageDateByID(iconId, ref HonorData))
            {
                MedalIconName = HonorData.MedalImageName;
            }
            return MedalIconName;
        }

        #region 接收事务
        /// <summary>
        /// The parameter must be a string. The refresh runs only when that string contains the
        /// resource text, the panel is shown, and this instance has not refreshed before.
        /// </summary>
        private void OnInitUserInfo(object param)
        {
            string data = (string)param;
            if (data.Contains(UIHelper.getString(StringResource.UIHelper_String239)) && IsShow)
            {
                if (!mIsOnce)
                {
                    InitStaticData();
                    InitShow();
                    mIsOnce = true;
                }
            }
        }

        /// <summary>
        /// Toggles the track with animation, then locks the button behind the shield for one
        /// second. StartCoroutine cannot run on an inactive object, hence the activeSelf check.
        /// </summary>
        private void OnClickSwitchType(GameObject go)
        {
            if (currentType == PlayerRankTypeDefine.Honor)
            {
                SwitchType(PlayerRankTypeDefine.God, true);
            }
            else if (currentType == PlayerRankTypeDefine.God)
            {
                SwitchType(PlayerRankTypeDefine.Honor, true);
            }
            mSwitchCollider.enabled = false;
            mBlockCollider.enabled = true;
            if (gameObject.activeSelf)
            {
                StartCoroutine("DelayOpenSwitchButton", 1f);
            }
        }
        #endregion
    }
}

/// <summary>
/// Shows one medal entry: medal and star textures, rank name sprite, and the row's MinLimitation as
/// the score. It can also dim itself or return to full view.
/// </summary>
public class PlayerRankType: MonoBehaviour
{
    private PlayerRankTypeDefine mRankType;
    private UISprite mRankName;
    private UITexture mMedal;
    private UITexture[] mStars;
    private UILabel mScore;
    /// <summary>
    /// Icon id last applied, shared by SetHonorData and SetGodData. A new row with the same id as
    /// the last one, from either track, leaves the textures as they are. It starts at 0, so a row
    /// whose icon parses to 0 is skipped until another icon has been shown.
    /// </summary>
    private int mIconID;
    private UIWidget mWidget;
    private GameObject mScoreObj;

    /// <summary>
    /// Copies the widget references from XData before Init looks up the widget and the "Integral"
    /// score object.
    /// </summary>
    private void Awake()
    {
        XDataPlayerRankType xData = this.GetComponent<XDataPlayerRankType>();
        if (xData != null)
        {
            this.enabled = xData.enabled;
            mRankName = xData.rankName;
            mMedal = xData.medal;
            mStars = xData.stars;
            mScore = xData.score;
        }

        Init();
    }

    private void Init()
    {
        Transform mThisTra = this.transform;
        mWidget = mThisTra.GetComponent<UIWidget>();
        Transform child = mThisTra.Find("Integral");
        if (child != null)
        {
            mScoreObj = child.gameObject;
        }
    }

    /// <summary>
    /// Skips null rows, rows whose Icon is not an integer, and rows with the cached icon id. The
    /// score text is set even when the image lookup fails.
    /// </summary>
    public void SetHonorData(PlayerHonorData honorData)
    {
        if (honorData == null)
            return;

        int iconId = 0;
        if (int.TryParse(honorData.Icon, out iconId))
        {
            if (mIconID != iconId)
            {
                mIconID = iconId;
                string medalIconName = string.Empty;
                string starIconName = string.Empty;
                HonorImageData honorImage = null;
                if (HonorDataImageManager.GetInstance().GetImageDateByID(mIconID, ref honorImage))
                {
                    medalIconName = honorImage.MedalImageName;
                    starIconName = honorImage.StarImageName;
                    if (mMedal != null)
                    {
                        mMedal.mainTexture = HonorImageManager.Instance.GetHonorMedelTexture(medalIconName);
                    }

                    for (int i = 0, len = mStars.Length; i < len; i++)
                    {
                        if (mStars[i] != null)
                        {
                            mStars[i].mainTexture = HonorImageManager.Instance.GetHonorStarTexture(starIconName);
                        }
                    }
                    if (mRankName != null)
                    {
                        mRankName.spriteName = honorImage.RankDesc;
                    }
                }
                int minLimitation = honorData.MinLimitation;

                if (mScore != null)
                {
                    mScore.text = String.Format("{0}", minLimitation);
                }

            }
        }
    }

    /// <summary>
    /// Same flow as SetHonorData, but uses the God medal and star texture getters.
    /// </summary>
    public void SetGodData(PlayerHonorData honorData)
    {
        if (honorData == null)
            return;

        int iconId = 0;
        if (int.TryParse(honorData.Icon, out iconId))
        {
            if (mIconID != iconId)
            {
                mIconID = iconId;
                string medalIconName = string.Empty;
                string starIconName = string.Empty;
                HonorImageData honorImage = null;
                if (HonorDataImageManager.GetInstance().GetImageDateByID(mIconID, ref honorImage))
                {
                    medalIconName = honorImage.MedalImageName;
                    starIconName = honorImage.StarImageName;
                    if (mMedal != null)
                    {
                        mMedal.mainTexture = HonorImageManager.Instance.GetGodMedelTexture(medalIconName);
                    }

                    for (int i = 0, len = mStars.Length; i < len; i++)
                    {
                        if (mStars[i] != null)
                        {
                            mStars[i].mainTexture = HonorImageManager.Instance.GetGodStarTexture(starIconName);
                        }
                    }
                    if (mRankName != null)
                    {
                        mRankName.spriteName = honorImage.RankDesc;
                    }
                }
                int minLimitation = honorData.MinLimitation;

                if (mScore != null)
                {
                    mScore.text = String.Format("{0}", minLimitation);
                }
            }
        }
    }

    /// <summary>
    /// Undoes ResetHide: full alpha, with the rank name and score shown again.
    /// </summary>
    public void ResetShow()
    {
        if (mWidget != null)
        {
            mWidget.alpha = 1f;
        }
        if (mRankName != null)
        {
            NGUITools.SetActive(mRankName.cachedGameObject, true);
            mRankName.alpha = 1f;
        }
        if (mScoreObj != null)
        {
            mScoreObj.SetActive(true);
        }
    }

    /// <summary>
    /// Dims the whole widget to 0.2 alpha and hides the rank name and score object.
    /// </summary>
    public void ResetHide()
    {
        if (mWidget != null)
        {
            mWidget.alpha = 0.2f;
        }
        if (mRankName != null)
        {
            NGUITools.SetActive(mRankName.cachedGameObject, false);
        }
        if (mScoreObj != null)
        {
            mScoreObj.SetActive(false);
        }
    }
}

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Enlarges the scale root on wide screens, checked once when the component wakes.
    /// </summary>
    public class AdjustScreenSize_SHI : MonoBehaviour
    {
        public Transform scaleRoot;
        public AdjustScreenSize_SHI()
        {

        }

        private void Awake()
        {
            // An XData component, when present, overrides the enabled flag and the scale root that
            // was assigned in the inspector.
            XDataAdjustScreenSize_SHI xdata = this.GetComponent<XDataAdjustScreenSize_SHI>();
            if (xdata != null)
            {
                this.enabled = xdata.enabled;
                scaleRoot = xdata.scaleRoot;
            }
            // Example: 1920 / 1080 ≈ 1.78 is above 1.6, so x and y are scaled by 1.18. 1024 / 768
            // ≈ 1.33 keeps the current scale.
            if (Screen.width / (float)Screen.height > 1.6f && scaleRoot != null)
            {
                scaleRoot.localScale = new Vector3(1.18f, 1.18f, 1f);
            }
        }
    }
}
