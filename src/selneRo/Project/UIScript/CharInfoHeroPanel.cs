/*
 * Drives a hero details panel that shows a hero's name, role type, description, skill icons and
 * skill text next to a hero list, plus the user's coin and diamond counts. Start links the list
 * panel and runs _Init once, which looks up labels and icon textures by child path, wires the
 * skill-icon clicks and subscribes to user-data and list events. Show plays the enter animation
 * and starts _InitWhenShow, which refreshes the currency labels, refreshes the list and asks it to
 * select its first hero. Each list selection goes through _ClickHeroItem to _ShowHeroInfo, which
 * fills skillList and the icons that skill clicks later read. Hide plays the exit animation and
 * waits for it to finish before really hiding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using RoleKeyType = xGameData.Charactor.CharactorDataDefine.KeyType;

namespace selneRo.Project.UIScript
{
    public class CharInfoHeroPanel : NGUIBasePanel
    {
        private HeroListPanel heroListPanel;

        /// <summary>
        /// Static initializers run before instance initializers, so heroSkillNum is already 4 here
        /// and the array gets four slots: three for active skills and the last for the passive
        /// skill.
        /// </summary>
        private UITexture[] _spSkillIcons = new UITexture[heroSkillNum];
        private static int heroSkillNum = 4;

        /// <summary>
        /// Role ID of the hero on display, passed with each skill ID when loading icon textures in
        /// showSkillIcons.
        /// </summary>
        private int m_heroRoleID;

        /// <summary>
        /// Active skill IDs of the displayed hero, rebuilt by _ShowHeroInfo; entry n-1 belongs to
        /// icon slot n, and only the first three get icons.
        /// </summary>
        private List<int> skillList = new List<int>();
        private int passiveSkillId;
        private UILabel _lbHeroName;
        private UILabel _lbHeroType;
        private UILabel _lbHeroDesc;
        private UILabel _lbSkillName;
        private UILabel _lbSkillDesc;

        private UILabel _lbCostMoney;
        private Transform m_TransSkillDescPanel;

        private UILabel _lbOwnCoin;        // 用户拥有的陨石
        private UILabel _lbOwnDiamond;     // 用户拥有的钻石
        private StoreItemPriceDisplay _priceDisplay;

        /// <summary>
        /// Set at the end of _Init so Start and _InitWhenShow do not run the lookups and event
        /// subscriptions twice.
        /// </summary>
        private bool b_init = false;

        private StoreItem m_currentItem;

        // 当前英雄ID
        public int CurrentHeroID { get; private set;}

        private GameObject _objCurHeroIcon;

        // 动画相关
        private Animation mAnimation;
        private string EnterAnimation = "Heroruchang";
        private string ExitAnimation = "Herotuichang";
        private string textAnim = "HeroTextAnimation";
        private string skillAnim = "HeroSkillAnimation";

        /// <summary>
        /// heroListPanel must be set here before _Init, because _InitListener subscribes to
        /// ClickHeroItem only when the list panel is non-null.
        /// </summary>
        private void Start()
        {
            XDataCharInfoHeroPanel _xdata = GetComponent<XDataCharInfoHeroPanel>();
            if (_xdata != null)
            {
                // The panel's enabled state follows the enabled state of its
                // XDataCharInfoHeroPanel companion.
                base.enabled = _xdata.enabled;
               
                heroListPanel = _xdata.heroListPanel.gameObject.GetComponent<HeroListPanel>();
                // Reuses a HeroListPanel already on the referenced object and adds one only if
                // none is found.
                if (heroListPanel == null) { heroListPanel = _xdata.heroListPanel.gameObject.AddComponent<HeroListPanel>(); }
            }

            if (!b_init)
                _Init();
        }

        public override void Show()
        {
            // Stopping all coroutines cancels a pending _DelayHide, so reopening during the exit
            // animation is not hidden again when that animation's wait runs out.
            StopAllCoroutines();
            if (mAnimation != null && mAnimation.IsPlaying(ExitAnimation))
                mAnimation.Stop(ExitAnimation);

            base.Show();
            // The enter animation starts only when no other clip is playing, so it never cuts into
            // a running clip.
            if (mAnimation != null && !mAnimation.isPlaying)
                selneRo.Project.Helper.UIAnimationHelper.Instance.PlayAnimation(mAnimation, EnterAnimation, true, 1f);
            // Started by name so it can be found by name; the hero data is loaded in the coroutine
            // rather than here.
            StartCoroutine("_InitWhenShow");
        }

        public override bool Hide()
        {
            if (this.gameObject.activeSelf)
            {
                // With no clip playing, the exit animation is played and the real hide is delayed
                // until it ends; if some clip is already playing, the panel hides at once with no
                // exit animation.
                if (!mAnimation.isPlaying)
                {
                    // Cancels an earlier delayed hide so only one wait is pending at a time.
                    StopCoroutine("_DelayHide");
                    selneRo.Project.Helper.UIAnimationHelper.Instance.PlayAnimation(mAnimation, ExitAnimation, true, 1f);
                    StartCoroutine("_DelayHide");
                }

                else
                    base.Hide();
            }

            // Returns true whether or not the panel was active.
            return true;
        }



        /// <summary>
        /// PlayerUIManager Destory  call _RemoveListener
        /// </summary>
        protected override void OnDestroy()
        {
            // Unsubscribes from the UserData singleton and the list panel so neither calls back
            // into this panel after it is destroyed.
            _RemoveListener();
            base.OnDestroy();
        }

        private IEnumerator _InitWhenShow()
        {
            // If Show came before Start ran _Init, waiting for the end of the frame gives Start a
            // chance to set up the labels and listeners first.
            if (!b_init)
                yield return new WaitForEndOfFrame();

            // Called directly with null sender and arguments, since the handler ignores both and
            // only reads the current user data.
            _UpdateUseInfo(null, null);
            if (heroListPanel != null) {

                heroListPanel.InitShow();
                // Asks the list to refresh again after 0.2 seconds.
                heroListPanel.DelayFresh(0.2f);
            }
            else
            {
                // With no list panel there is no hero to select, so the coroutine ends without
                // showing a hero.
                yield break;
            }

            // 初始化显示书页信息
            _ShowFirstHero();
        }

        private void _Init()
        {
            Transform tr = this.transform;

            _lbHeroName = GetComponent<UILabel>("Center/HeroName");
            _lbHeroType = GetComponent<UILabel>("Center/HeroType");
            _lbHeroDesc = GetComponent<UILabel>("Center/HeroDescRoot/HeroDesc");
          
            _lbOwnDiamond = GetComponent<UILabel>("TopRight/Label_Diamond");        // 剩余钻石
            _lbOwnCoin = GetComponent<UILabel>("TopRight/Label_Coin");              // 剩余金币

            _lbSkillName = GetComponent<UILabel>("Center/Skill/SkillName");
            _lbSkillDesc = GetComponent<UILabel>("Center/Skill/SkillDesc/SkillDescPanel/Root/SkillDesc");
            for (int i = 1; i <= heroSkillNum; i++)
            {                
                // Slot i uses a texture at "Center/Skill/i/i"; its parent object, named with the
                // same digit, is the clickable button, and _OnClickSkillIcon parses that name back
                // into the slot number.
                _spSkillIcons[i - 1] = GetComponent<UITexture>("Center/Skill/" + i + "/" + i);
                GameObject btn = _spSkillIcons[i - 1].cachedTransform.parent.gameObject;
                if (btn != null)
                {
                    UIEventListener.Get(btn).onClick = _OnClickSkillIcon;                    
                }
            }
            // Starts with slot 1 highlighted and the others grayed, matching the first skill that
            // _ShowHeroInfo describes.
            _DefaultSkillIconColor();

            m_TransSkillDescPanel = tr.Find("Center/Skill/SkillDesc/SkillDescPanel");
            mAnimation = animation;
            _InitListener();
            b_init = true;
        }

        private void _InitListener()
        {
            // _UpdateUseInfo runs on each "USER_DATA_UPDATECHARINFO" event so the currency labels
            // follow user data changes.
            selneRo.Project.Assets.Scripts.DataManager.UserData.GetInstance().AddEventListener("USER_DATA_UPDATECHARINFO", _UpdateUseInfo);
            if (heroListPanel != null) { heroListPanel.ClickHeroItem += _ClickHeroItem; }

        }

        private void _RemoveListener()
        {
            selneRo.Project.Assets.Scripts.DataManager.UserData.GetInstance().RemoveEventListener("USER_DATA_UPDATECHARINFO", _UpdateUseInfo);
            if (heroListPanel != null) { heroListPanel.ClickHeroItem -= _ClickHeroItem; };
        }

        private IEnumerator _DelayHide()
        {
            if (mAnimation != null)
            {
                // Waits the full length of the exit clip so base.Hide runs only after the
                // animation has finished.
                float waitTime = mAnimation.animation[ExitAnimation].length;
                yield return new WaitForSeconds(waitTime);
            }
            base.Hide();
        }

        private void _UpdateUseInfo(object sender, EventArgs param)
        {
            if (_lbOwnCoin != null)
            {
                // Coin label shows charGold and the diamond label below shows charCredit, each
                // formatted as a plain number.
                _lbOwnCoin.text = string.Format("{0}", selneRo.Project.Assets.Scripts.DataManager.UserData.GetInstance().charGold);
            }
            if (_lbOwnDiamond != null)
            {
                _lbOwnDiamond.text = string.Format("{0}", selneRo.Project.Assets.Scripts.DataManager.UserData.GetInstance().charCredit);
            }
        }

        /// <summary>
        /// 显示第一张 
        /// </summary>
        private void _ShowFirstHero()
        {
            if (heroListPanel != null) { heroListPanel.ClickFristHeroItem(); };
        }

        private void _ClickHeroItem()
        {
            // Reads the list's choosedHeroID into CurrentHeroID, which _OnClickSkillIcon later
            // uses to find the same hero's data.
            if (heroListPanel != null) 
            {
                int itemID = heroListPanel.choosedHeroID;
                CurrentHeroID = itemID;
                _ShowHeroInfo(CurrentHeroID);
            }

           
            // The text animation plays only when no other clip is playing, so it does not
            // interrupt the enter or exit animation.
            if (!mAnimation.isPlaying)
                selneRo.Project.Helper.UIAnimationHelper.Instance.PlayAnimation(mAnimation, textAnim, true, 1f);
        }

        private void _ShowHeroInfo(int iItemID)
        {
            // An ID of -1 means no hero is chosen, and the panel keeps its current content.
            if (iItemID == -1)
                return;
            int iValue = iItemID;
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData charactor = selneRo.Project.Assets.Scripts.DataManager.CharactorData.DynamicCharactorDataMgr.GetInstance().GetData(iValue);
            // Unknown IDs stop here, leaving the previous hero's content on screen.
            if (charactor == null)
                return;
            if (_objCurHeroIcon != null)
            {
                CharHeroItem chi = _objCurHeroIcon.GetComponent<CharHeroItem>();
                chi.OnSelectFrist();
                if (iItemID == chi.StoreHeroItem.ItemID)
                {
                    _priceDisplay.ShowPriceInfo(m_currentItem.Beloning, m_currentItem.ItemID);
                } 
            }

            if (_lbCostMoney != null && m_currentItem != null)
            {
                _lbCostMoney.text = string.Format("{0}", m_currentItem.Price_1);
            }

            if (_lbHeroName != null)
            {
                _lbHeroName.text = charactor.Name;
            }

            if (_lbHeroType != null)
            {
                // Only these five role types set the type label; any other type keeps the previous
                // text.
                switch (charactor.RoleKeyType)
                {
                    case RoleKeyType.RocketMaster:
                        _lbHeroType.text = UIHelper.getString(286);
                        break;
                    case RoleKeyType.PhysicsMaster:
                        _lbHeroType.text = UIHelper.getString(287);
                        break;
                    case RoleKeyType.ShieldMaster:
                        _lbHeroType.text = UIHelper.getString(288);
                        break;
                    case RoleKeyType.MagicMaster:
                        _lbHeroType.text = UIHelper.getString(289);
                        break;
                    case RoleKeyType.MenAtArmsMaster:
                        _lbHeroType.text = UIHelper.getString(290);
                        break;
                }
            }
            if (_lbHeroDesc != null)
            {
                _lbHeroDesc.text = charactor.Description;
            }


            skillList.Clear();
            // The predicate accepts every value, so all of the hero's key extra data goes into
            // skillList, which is treated as its active skill IDs.
            charactor.GetKeyExtraDataByFun(value => true, skillList);

            m_heroRoleID = charactor.RoleID;
            // The PositiveSkill value is kept as the skill shown in the fourth icon slot.
            passiveSkillId = charactor.PositiveSkill;

            showSkillIcons();

            if (m_TransSkillDescPanel != null)
                m_TransSkillDescPanel.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);

            // Resets the highlight to slot 1, because the text set below always describes the
            // first active skill.
            _DefaultSkillIconColor();

            // A hero with no active skills has no first skill to describe.
            xGameData.Skill.SkillModel skill = skillList.Count > 0 ? selneRo.Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillModel(skillList[0]) : null;

            if (skill != null)
            {
                if (_lbSkillDesc != null)
                {
                    // Skill descriptions contain the two characters backslash and n, which are
                    // turned into real line breaks for the label.
                    _lbSkillDesc.text = skill.Desc.Replace("\\n", "\n");
                }

                if (_lbSkillName != null)
                {
                    _lbSkillName.text = skill.Name;
                }
            }

            TimeLimitItemDisplay tlid = GetComponent<TimeLimitItemDisplay>();
            // The time-limit display is optional and is updated only when that component is
            // attached to this object.
            if (tlid)
            {
                tlid.ShowItemTime(StoreItem.BelongingType.HERO, iItemID);
            }
        }





        /// <summary>
        /// 显示技能图标
        /// </summary>
        private void showSkillIcons()
        {
            // Each of the first three slots is loaded only if the hero has that many active
            // skills; for example, with two skills only slots 0 and 1 are requested here. Textures
            // arrive through callbacks, so each one checks its slot before assigning.
            if (skillList.Count > 0)
            {
                HeroPictureManager.Instance.GetSkillIconTexture(m_heroRoleID, skillList[0],
                            (tex) =>
                            {
                                if (_spSkillIcons[0] != null)
                                {
                                    _spSkillIcons[0].mainTexture = tex;
                                }
                            }
                     );
            }
           

            if (skillList.Count > 1)
            {
                HeroPictureManager.Instance.GetSkillIconTexture(m_heroRoleID, skillList[1],
                            (tex) =>
                            {
                                if (_spSkillIcons[1] != null)
                                {
                                    _spSkillIcons[1].mainTexture = tex;
                                }
                            }
                     );
            }

            if (skillList.Count > 2)
            {
                HeroPictureManager.Instance.GetSkillIconTexture(m_heroRoleID, skillList[2],
                            (tex) =>
                            {
                                if (_spSkillIcons[2] != null)
                                {
                                    _spSkillIcons[2].mainTexture = tex;
                                }
                            }
                     );
            }

            // The last slot is always requested, using the passive skill ID rather than skillList.
            HeroPictureManager.Instance.GetSkillIconTexture(m_heroRoleID, passiveSkillId,
                            (tex) =>
                            {
                                if (_spSkillIcons[heroSkillNum - 1] != null)
                                {
                                    _spSkillIcons[heroSkillNum - 1].mainTexture = tex;
                                }
                            }
            );

           
        }

        /// <summary>
        /// 是否已拥有该商品
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool _CheckIsOwn(StoreItem item)
        {
            var data = selneRo.Project.Assets.Scripts.DataManager.UserData.GetInstance().CanUseHeroList.Find(find => find.hero_id == item.ItemID);
            if (data != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 当点击技能图标
        /// </summary>
        /// <param name="go"></param>
        private void _OnClickSkillIcon(GameObject go)
        {
            Debug.Log("click skill icon");
            if (!mAnimation.isPlaying)
                selneRo.Project.Helper.UIAnimationHelper.Instance.PlayAnimation(mAnimation, skillAnim, true, 1f);
            // The clicked object's name is the slot number 1 to 4, as set up by the paths in
            // _Init.
            int iIndex = int.Parse(go.name);
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData charactor = selneRo.Project.Assets.Scripts.DataManager.CharactorData.DynamicCharactorDataMgr.GetInstance().GetData(CurrentHeroID);
            xGameData.Skill.SkillModel skill = null;

            if (charactor == null)
                return; 

            // A slot past the hero's active skills has no skill to show.
            if (iIndex != 4 && iIndex > skillList.Count)
                return;

            //第四个图标为被动技能
            if (iIndex == 4)
            {
                int idvalue = charactor.PositiveSkill;
                skill = selneRo.Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillModel(idvalue);
            }
            else
            {

                skill = selneRo.Project.Assets.Scripts.DataManager.SkillDataManager.GetInstance().GetSkillModel(skillList[iIndex - 1]);
            }

            this.UpdateSkillDesc(skill);

            // Runs after the text update, highlighting the clicked slot and graying the rest.
            _ModifySkillIconColor(go);
        }

        private void UpdateSkillDesc(xGameData.Skill.SkillModel skillModel)
        {
            if (m_TransSkillDescPanel != null)
                m_TransSkillDescPanel.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);

            if (_lbSkillDesc != null)
            {
                string _desc = skillModel.Desc;
                _lbSkillDesc.text = _desc.Replace("\\n","\n");
            }

            if (_lbSkillName != null)
            {
                _lbSkillName.text = skillModel.Name;
            }
        }

        // 恢复默认颜色
        private void _DefaultSkillIconColor()
        {
            for (int i = 0; i < heroSkillNum; i++)
            {
                if (_spSkillIcons[i] != null)
                {
                    // Only the first slot keeps its normal color; slots 1 to 3 are grayed.
                    if (i == 0)
                    {
                        _spSkillIcons[i].Gary = false;
                    }
                    else
                    {
                        _spSkillIcons[i].Gary = true;
                    }
                }
            }
        }
        // 修改选中图片颜色
        private void _ModifySkillIconColor(GameObject go)
        {
            for (int i = 0; i < heroSkillNum; i++)
            {
                if (_spSkillIcons[i] != null)
                {
                    // A slot counts as selected when its texture's parent is the clicked button;
                    // each button needs a "Light" child, which is shown for the selected slot and
                    // hidden for the others.
                    GameObject care = _spSkillIcons[i].cachedTransform.parent.gameObject;
                    GameObject light = care.transform.Find("Light").gameObject;
                    if (care == go)
                    {
                        _spSkillIcons[i].Gary = false;
                        light.SetActive(true);
                    }
                    else
                    {
                        _spSkillIcons[i].Gary = true;
                        light.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// 点击购买按钮
        /// </summary>
        /// <param name="go"></param>
        private void _OnClickBuyButton(GameObject go)
        {
            if (m_currentItem != null)
            {
                StorePanel.CallBuyItemPanel(m_currentItem.Beloning, m_currentItem.ItemID, m_currentItem.ID);
            }
        }

    }
}
