/*
 * Shows a panel that describes the main hero's passive skill and three indexed skills. Awake takes
 * the labels, icon and animation name from XDataBattleSkillIntro, finds its child nodes and
 * registers level events. The combat-start event runs once: it wires the open button and loads the
 * hero, and later active-actor changes reload the hero. Opening loads the background, plays the
 * animation forward, sets the passive icon and fills the labels. Closing plays the animation
 * backward and unloads the background once the animation has played. Descriptions may hold
 * '@'-delimited tokens of the form "attr,aspect,mode,value", which are replaced with numbers
 * computed from the hero's attributes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Helper;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.UIScript;
using xGameData.Skill;

namespace selneRo.Project.BattleView
{
    public class BattleSkillIntro : MonoBehaviour
    {
        /// <summary>
        /// Marks the start and end of each value token in a description. Any leftover marks are
        /// stripped from the final text.
        /// </summary>
        private const char SPACE = '@';
        /// <summary>
        /// Skill indices 0 to 2 fill lbSkill_1 to lbSkill_3, while lbSkill_0 shows the passive
        /// skill.
        /// </summary>
        private const int IndexCount = 3;

        private UILabel lbSkill_0;
        private UILabel lbSkill_1;
        private UILabel lbSkill_2;
        private UILabel lbSkill_3;

        private UISprite PSkill;

        /// <summary>
        /// Set by _SetPassiveSkillIcon and read by _SetRealSkillDesc, so _OnClickOpen must call
        /// them in that order.
        /// </summary>
        protected int passiveSkillID = 0;
        private DynamicCharactorData mActorData;
        private DynamicCharactor mActor;

        private GameObject BtnOpen;
        private Transform TransOpen;

        private Animation mAnimation;
        private Vector3 vecInitPositon;

        private string AnimName = "SkillIntroAnimation";

        /// <summary>
        /// These two lists are parallel: the token at index i is replaced by the value at index i.
        /// </summary>
        private List<string> mListExtraInfo = new List<string>();
        private List<string> mListExtraValue = new List<string>();

        protected Dictionary<int, HeroSkillModel> mDicHeroSkillModel = new Dictionary<int, selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel>();

        private float OPEN_MINIMAP_DISTANCE = 5;

        private SkillIntroBg mSkillIntroBg = new SkillIntroBg();
        void Awake()
        {
            XDataBattleSkillIntro m_XData = GetComponent<XDataBattleSkillIntro>();
           
            if (m_XData != null)
            {
                enabled = m_XData.enabled;

                lbSkill_0 = m_XData.lbSkill_0;
                lbSkill_1 = m_XData.lbSkill_1;
                lbSkill_2 = m_XData.lbSkill_2;
                lbSkill_3 = m_XData.lbSkill_3;

                PSkill = m_XData.PSkill;

                AnimName = m_XData.AnimName;
            }
            _Init();
        }

        /// <summary>
        /// lbSkill_0 is always refreshed. When the hero has no indexed skills, the other labels
        /// keep whatever text they had before.
        /// </summary>
        private void _SetRealSkillDesc()
        {
            if (lbSkill_0 != null)
            {
                lbSkill_0.text = _GetSkillLevelDescByID(passiveSkillID);
            }

            if (mDicHeroSkillModel.Count <= 0)
            {
                return;
            }

            if (lbSkill_1 != null)
            {
                lbSkill_1.text = _GetSkillLevelDescByIndex(0);
            }

            if (lbSkill_2 != null)
            {
                lbSkill_2.text = _GetSkillLevelDescByIndex(1);
            }

            if (lbSkill_3 != null)
            {
                lbSkill_3.text = _GetSkillLevelDescByIndex(2);
            }

        }

        private void _SetPassiveSkillIcon()
        {
            if (mActorData != null)
            {
                passiveSkillID = mActorData.PositiveSkill;
                // The passive skill's model is read for its Icon, and the atlas is filled in only
                // if the sprite has none yet.
                SkillModel passiveSkill = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(passiveSkillID);
                if (PSkill != null)
                {
                    if (null == PSkill.atlas)
                    {
                        PSkill.atlas = TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
                    }

                    PSkill.spriteName = passiveSkill.Icon;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no skill is stored at this index.
        /// </summary>
        private string _GetSkillLevelDescByIndex(int iSkillIndex)
        {
            string des = string.Empty;
            HeroSkillModel skillModel;
            mDicHeroSkillModel.TryGetValue(iSkillIndex, out skillModel);
            if (skillModel != null)
            {
                // A skill at level 0 falls back to the level-1 description from SkillDataManager.
                if (skillModel.level.Value > 0)    //level未初始化的情况有很多,如1级时或者未解锁时
                {
                    des = skillModel.LevelModel.Des;
                }
                else
                {
                    des = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(skillModel.ID, 1).Des;
                }

                if (_TryGetExtraInfo(des))
                {
                    for (int i = 0; i < mListExtraInfo.Count; ++i)
                    {
                        des = des.Replace(mListExtraInfo[i], mListExtraValue[i]);
                    }
                }
            }

            // Example: "Deals @5,1,2,150@ damage" with a base value of 200 for attribute 5 turns
            // the token into 200 × 150 × 0.01 = "300", and stripping '@' gives "Deals 300 damage".
            des = des.Replace(SPACE.ToString(), string.Empty);

            return des;
        }

        /// <summary>
        /// Same lookup as _GetSkillLevelDescByIndex, but by skill ID through mActor. The result is
        /// empty while no hero is loaded.
        /// </summary>
        private string _GetSkillLevelDescByID(int iSkillID)
        {
            string des = string.Empty;
            if (mActor != null)
            {
                HeroSkillModel skillModel = mActor.GetSkillModelBySkillID(iSkillID);
                if (skillModel != null)
                {
                    if (skillModel.level.Value > 0)    //level未初始化的情况有很多,如1级时或者未解锁时
                    {
                        des = skillModel.LevelModel.Des;
                    }
                    else
                    {
                        des = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(skillModel.ID, 1).Des;
                    }

                    if (_TryGetExtraInfo(des))
                    {
                        for (int i = 0; i < mListExtraInfo.Count; ++i)
                        {
                            des = des.Replace(mListExtraInfo[i], mListExtraValue[i]);
                        }
                    }
                }
            }

            des = des.Replace(SPACE.ToString(), string.Empty);

            return des;
        }

        /// <summary>
        /// After splitting on '@', the tokens sit at the odd indices: "a@t1@b@t2@c" gives [a, t1,
        /// b, t2, c], so the tokens are t1 and t2. Split returns at least one element and the loop
        /// ends only when i reaches or passes Length, so for any non-null string the method fills
        /// both lists and returns true. Text with no '@' yields no tokens.
        /// </summary>
        private bool _TryGetExtraInfo(string strSkillLevelDesc)
        {
            bool bIsExist = false;
            string[] destStr = strSkillLevelDesc.Split(SPACE);
            if (destStr.Length > 0)
            {
                // Cleared first so that tokens from an earlier description are not replaced again.
                mListExtraInfo.Clear();
                int i = 1;
                while (i < destStr.Length)
                {
                    mListExtraInfo.Add(destStr[i]);
                    i = i + 2;
                }

                if (i >= destStr.Length)
                {
                    _DealExtraInfoList(mListExtraInfo);
                    bIsExist = true;
                }
            }

            return bIsExist;
        }

        /// <summary>
        /// Each token is split on commas and parsed in order into up to four ints. Missing or
        /// unparsable parts stay 0, because TryParse writes 0 on failure. One value is added per
        /// token, which keeps the value list aligned with the token list.
        /// </summary>
        private void _DealExtraInfoList(List<string> list)
        {
            if (null == list)
            {
                return;
            }

            mListExtraValue.Clear();

            for (int i = 0; i < list.Count; ++i)
            {
                int[] paramInt = {0, 0, 0, 0};
                string[] s = list[i].Split(',');
                if (s.Length > 0)
                {
                    int j = 0;
                    while (j < s.Length)
                    {
                        int.TryParse(s[j], out paramInt[j]);
                        j++;
                    }
                    if (j >= s.Length)
                    {
                        mListExtraValue.Add(_GetExtraValue(paramInt[0], paramInt[1], paramInt[2], paramInt[3]));
                    }
                }
            }
        }

        /// <summary>
        /// The aspect picks the source value (1 base, 2 current, 3 equipment). Mode 1 adds the
        /// parameter, and mode 2 takes it as a percentage. For a base of 80, mode 1 with 20 gives
        /// "100", and mode 2 with 25 gives 80 × 25 × 0.01 = "20". Any other aspect or mode gives an
        /// empty string, which erases the token from the text.
        /// </summary>
        private string _GetExtraValue(int iAttrID, int iAddAspect, int iCalMode, int iParamValue)
        {
            string strValue = string.Empty;

            if (1 == iAddAspect)  //1: Base     2: Current    3: Equip  add in character attribute
            {
                int iBaseAttrValue = _GetBasicAttrValue(iAttrID);
                if (1 == iCalMode)
                {
                    int iValue = iBaseAttrValue + iParamValue;
                    strValue = iValue.ToString();
                }
                else if (2 == iCalMode)
                {
                    float fValue = iBaseAttrValue * iParamValue * 0.01f;
                    strValue = fValue.ToString();
                }
            }
            else if (2 == iAddAspect)
            {
                int iCurrentAttrValue = _GetCurrentAttrValue(iAttrID);
                if (1 == iCalMode)
                {
                    int iValue = iCurrentAttrValue + iParamValue;
                    strValue = iValue.ToString();
                }
                else if (2 == iCalMode)
                {
                    float fValue = iCurrentAttrValue * iParamValue * 0.01f;
                    strValue = fValue.ToString();
                }
            }
            else if (3 == iAddAspect)
            {
                int iEquipAttrValue = _GetEquipAttrValue(iAttrID);
                if (1 == iCalMode)
                {
                    int iValue = iEquipAttrValue + iParamValue;
                    strValue = iValue.ToString();
                }
                else if (2 == iCalMode)
                {
                    float fValue = iEquipAttrValue * iParamValue * 0.01f;
                    strValue = fValue.ToString();
                }
            }

            return strValue;
        }

        /// <summary>
        /// Both branches return iAttrValue, so the result is what GetBaseValue leaves in it, or 0
        /// when iAttrID is not positive. mActor must already be set.
        /// </summary>
        private int _GetBasicAttrValue(int iAttrID)
        {
            int iAttrValue = 0;
            if (iAttrID > 0 && mActor.DynamicData.GetBaseValue(iAttrID, ref iAttrValue))
            {
                return iAttrValue;
            }

            return iAttrValue;
        }

        /// <summary>
        /// Returns whatever GetValue writes to its out parameter, or 0 when iAttrID is not
        /// positive.
        /// </summary>
        private int _GetCurrentAttrValue(int iAttrID)
        {
            int iAttrValue = 0;
            if (iAttrID > 0 && mActor.DynamicData.GetValue(iAttrID, out iAttrValue))
            {
                return iAttrValue;
            }

            return iAttrValue;
        }

        /// <summary>
        /// The equipment share is current minus base. For example, current 150 and base 100 give
        /// 50.
        /// </summary>
        private int _GetEquipAttrValue(int iAttrID)
        {
            int iAttrValue = 0;

            if (iAttrID > 0)
            {
                iAttrValue = _GetCurrentAttrValue(iAttrID) - _GetBasicAttrValue(iAttrID);
            }

            return iAttrValue;
        }

        /// <summary>
        /// The hero comes from GetMainHeroID. If it or its data is not found, mActor or mActorData
        /// keeps its previous value.
        /// </summary>
        private void _SetCharactorInfo()
        {
            int iActorID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            DynamicCharactor pActor = DynamicCharactorMgr.GetInstance().FindCharactor(iActorID);
            if (pActor != null)
            {
                mActor = pActor;
                _SetHeroSkillModelDictionary();
                DynamicCharactorData data = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(pActor.staticData.RoleID);
                if (data != null)
                {
                    mActorData = data;
                }
            }
        }

        /// <summary>
        /// Only indices that have a skill get an entry, so a missing index makes
        /// _GetSkillLevelDescByIndex return an empty string.
        /// </summary>
        private void _SetHeroSkillModelDictionary()
        {
            if (mActor != null)
            {
                mDicHeroSkillModel.Clear();

                for (int i = 0; i < IndexCount; ++i)
                {
                    HeroSkillModel skillModel = mActor.GetSkillModelByIndex(i);
                    if (skillModel != null)
                    {
                        mDicHeroSkillModel.Add(i, skillModel);
                    }
                }
            }
        }

        private void _Init()
        {
            Transform trans = transform;

            mAnimation = trans.Find("Position").animation;

            // The Button_Open child must exist, because its gameObject is read without a check.
            TransOpen = trans.Find("Position/Button_Open");
            BtnOpen = TransOpen.gameObject;

            Transform texTrans = trans.Find("Position/SwitchPanel/Bg");
            if( texTrans )
            {
                UITexture tex = texTrans.GetComponent<UITexture>();
                if( tex != null )
                {
                    mSkillIntroBg.Init(tex);
                }
            }

            GameObject CloseObj = trans.Find("Position/SwitchPanel/Bg").gameObject;
            if (CloseObj != null)
            {
                // The background texture node also acts as the close button.
                UIEventListener.Get(CloseObj).onClick = _OnClickClose;
            }

            _InitListener();
        }

        private void _InitListener()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener( "level_event_combat_start", _OnCombatStart );
            // Removing the handler before adding it keeps a repeated registration from adding a
            // second copy.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener( "level_event_active_actor", _OnActiveActorChanged );
            TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_active_actor", _OnActiveActorChanged);
        }

        /// <summary>
        /// Events from other teams and negative instance IDs are ignored. A valid event reloads the
        /// main hero through _SetCharactorInfo rather than using arg.ActorInstID directly.
        /// </summary>
        void _OnActiveActorChanged(object raiser, System.EventArgs e)
        {
            ActiveActorChangeArgs arg = e as ActiveActorChangeArgs;
            if (arg == null)
                return;

            if (arg.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                return;

            if (arg.ActorInstID < 0)
                return;

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(arg.ActorInstID);
            if (actor != null)
            {
                _SetCharactorInfo();
            }
        }

        private void _OnCombatStart( object sender, System.EventArgs e )
        {
            // Unsubscribes itself, so the open button is wired and the hero loaded only on the
            // first combat start.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener( "level_event_combat_start", _OnCombatStart );

            if( BtnOpen != null )
            {
                UIEventListener.Get(BtnOpen).onClick = _OnClickOpen;
            }

            _SetCharactorInfo();
        }

        /// <summary>
        /// Makes the open button visible again and moves it to vecInitPositon.
        /// </summary>
        private void _OnNotifyConfirm(object param)
        {
            if (TransOpen != null)
            {
                TransOpen.gameObject.SetActive(true);
                TransOpen.localPosition = vecInitPositon;
            }
        }

        /// <summary>
        /// The background loads before the animation plays. Passive info is set before the labels
        /// because the descriptions read passiveSkillID.
        /// </summary>
        private void _OnClickOpen(GameObject go)
        {
            LoadBg();
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, AnimName, true);
			_SetPassiveSkillIcon();
            _SetRealSkillDesc();
        }

        private void _OnClickClose(GameObject go)
        {
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, AnimName, false);
            // Unloading waits for the closing animation, so the background stays visible while the
            // panel slides away.
            UnloadBgAfterAnim( mAnimation, AnimName );
        }

        void LoadBg()
        {
            mSkillIntroBg.Load();
        }

        void UnloadBgAfterAnim( Animation anim, string animName )
        {
            // If the Animation or the named clip is missing, no unload is started and the texture
            // stays loaded.
            if( anim && anim[animName] )
            {
                StartCoroutine( mSkillIntroBg.Unload(anim[animName].length) );
            }
        }
    }


    /// <summary>
    /// Manages the background texture's lifetime. Init hides the node. Load shows it and loads the
    /// texture only when none is assigned. The Unload coroutine waits, then clears and unloads the
    /// texture and hides the node.
    /// </summary>
    public class SkillIntroBg
    {
        public SkillIntroBg()
        {

        }
        public void Init(UITexture nguiTex)
        {
            mTex = nguiTex;

            HideTexObj(); 
        }
        public void Load()
        {
            // Does nothing when Init was never given a texture. A repeated Load reuses the texture
            // that is already assigned.
            if (mTex != null)
            {
                mTex.gameObject.SetActive(true);
                // 设置显示，加载纹理
                if (null == mTex.mainTexture)
                {
                    string texName = "res/Image/BattleView/bg_SkillIntro";
                    Texture2D texAsset = xGameUtility.FS.Load(texName, typeof(Texture2D)) as Texture2D;
                    mTex.mainTexture = texAsset;
                }
            }

        }

        public IEnumerator Unload(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            if (mTex != null)
            {
                Texture tex = mTex.mainTexture;
                // Clearing mainTexture before unloading makes the next Load fetch the asset again
                // instead of using an unloaded texture.
                mTex.mainTexture = null;
                Resources.UnloadAsset(tex);

                HideTexObj();
            }


        }

        //隐藏tex节点
        void HideTexObj()
        {
            if (mTex)
                mTex.gameObject.SetActive(false);
        }

        UITexture mTex;
    }

}
