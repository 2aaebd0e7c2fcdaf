/*
 * Runs the gem fusion screen. Gems picked in the shared GemListPanel are kept in
 * InscriptionSystem's ConsumeTempList. UpdateFusionPanel mirrors that list into the slot icons and
 * dims the fuse button label until _IsFusion accepts it. Clicking the button requests fusion for
 * the listed instance IDs, enables a blocking collider and sets bClickFusion, so further clicks
 * are ignored until the success event or the five-second ReconnectProtect timer clears it. On
 * success with a positive new gem ID, the fusion animation plays, then the fusion area hides,
 * GemResultPanel shows the new gem and the slots are cleared. Hiding the result panel shows this
 * panel again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using xGameEngine.DataComponet;
using selneRo.GameLogic;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;


namespace selneRo.Project.UIScript
{
    //宝石图标列表选中类型，合成槽中宝石相关的事件
    public class GemFusionPanel : NGUIBasePanel
    {
        /// <summary>
        /// Its alpha marks whether fusion is possible: full when it is, CANNOT_FUSION_ALPHA when it
        /// is not.
        /// </summary>
        private UIWidget mButtonLabel;    //确定合成按钮文字
        /// <summary>
        /// Enabled while a fusion request is pending, and disabled on success, on the timeout and
        /// in _ResetPanel.
        /// </summary>
        private Collider mBlockCollider;  //合成阻挡

        private const float CANNOT_FUSION_ALPHA = 0.5f;    //合成材料不足时按钮文字alpha值
        private Transform[] IconPositions;   //存放宝石图标的位置数组
        private GameObject IconPrefab;   //宝石图标

        private UIPanel mPanel;
        private GemListPanel mGemListPanel;
        private GemResultPanel mResultPanel;
        
        private bool bInit;

        /// <summary>
        /// Set when a request is sent. While set, _OnClickFusion returns at once; the success
        /// handler and ReconnectProtect clear it.
        /// </summary>
        private bool bClickFusion;
        /// <summary>
        /// Minimum seconds between accepted clicks, measured from fLastTime and shared by the
        /// button and the slots. With fLastTime at 4.0, a click at 4.25 is ignored and one at 4.35
        /// is accepted.
        /// </summary>
        private const float CLICK_INTERVAL = 0.3F;
        /// <summary>
        /// Set by the success handler and checked after the animation wait, so the result is shown
        /// and the slots cleared once per success.
        /// </summary>
        private bool bResult;
        private float fLastTime;
        private bool bConsume;   //是否合宝石了
        /// <summary>
        /// The new gem's ID from the success event, handed to the result panel after the animation.
        /// </summary>
        private int iNewGemID;
        
        private GameObject objFusion;
        private Animation mAnimation;
        /// <summary>
        /// The clip name is used both to play the animation and to read its length for the wait.
        /// </summary>
        private string strFusionAnim = "FusionAnimation";

        /// <summary>
        /// Unlike the equip panel, setup runs here in Awake, right after base.Awake, so the
        /// listeners and click handlers exist before the first Show.
        /// </summary>
        protected override void Awake()
        {
            XDataGemFusionPanel mScript = this.GetComponent<XDataGemFusionPanel>();
            if (mScript != null)
            {
                this.enabled = mScript.enabled;
                
                IconPositions = mScript.IconPositions;

                if (mScript.ResultPanel != null)
                {
                    mResultPanel = mScript.ResultPanel.gameObject.GetComponent<GemResultPanel>();
                    if (mResultPanel == null)
                    {
                        mResultPanel = mScript.ResultPanel.gameObject.AddComponent<GemResultPanel>();
                    }
                }

                mGemListPanel = mScript.xGemListPanel.gameObject.GetComponent<GemListPanel>();
                if (mGemListPanel == null)
                {
                    mGemListPanel = mScript.xGemListPanel.gameObject.AddComponent<GemListPanel>();
                }

                IconPrefab = mScript.IconPrefab;
            }

            base.Awake();

            if (!bInit)
            {
                _Init();
            }
        }

        public override void Show()
        {
            base.Show();

            StartCoroutine("_InitWhenShow");
        }

        /// <summary>
        /// Clears the slots and InscriptionSystem's temporary consume list before the panel hides.
        /// </summary>
        public override bool Hide()
        {
            _ResetWhenHide();
            return base.Hide();
        }

        /// <summary>
        /// Removes the three registrations made in _InitListener before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
	        _RemoveListener();
            base.OnDestroy();
        }

        private void _Init()
        {
            _InitComponent();
            _InitListener();

            bInit = true;
        }

        private void _InitComponent()
        {
            Transform parent = transform;
            // These parts are found by fixed paths under the panel. The collider and animation
            // come from Unity's component shortcut properties.
            mButtonLabel = parent.Find("Anchor_Center/Center/Content/Fusion/Button_Fusion/Label").GetComponent<UIWidget>();
            mBlockCollider = parent.Find("Anchor_Center/Center/Content/Fusion/Block").collider;
            mAnimation = parent.Find("Anchor_Center/Center/Content/Fusion").animation;
            objFusion = parent.Find("Anchor_Center/Center/Content/Fusion").gameObject;
            if (objFusion != null)
            {
                mPanel = objFusion.GetComponent<UIPanel>();
            }
            
            GameObject goFusion = parent.Find("Anchor_Center/Center/Content/Fusion/Button_Fusion").gameObject;
            if (goFusion != null)
            {
                UIEventListener.Get(goFusion).onClick = _OnClickFusion;
            }

            // Each slot routes its click to _OnClickIcon with the slot object as argument.
            for (int i = 0; i < IconPositions.Length; i++)
            {
                UIEventListener.Get(IconPositions[i].gameObject).onClick = _OnClickIcon;
            }
        }

        private void _InitListener()
        {
            // A global success event, plus callbacks for gem selection in the list panel and for
            // the result panel hiding.
            UILogicManager.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_NotifyFusionSuccess, _OnNotifyFusionSuccess);

            if (mGemListPanel != null)
            {
                mGemListPanel.AddOnSelectedFusionGemItemCallback(_OnNotifyFusionGemItem);
            }

            if (mResultPanel != null)
            {
                mResultPanel.AddOnHideCallback(_OnNotifyHideResultPanel);
            }
        }

        private void _RemoveListener()
        {
            UILogicManager.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_NotifyFusionSuccess, _OnNotifyFusionSuccess);

            if (mGemListPanel != null)
            {
                mGemListPanel.RemoveOnSelectedFusionGemItemCallback(_OnNotifyFusionGemItem);
            }

            if (mResultPanel != null)
            {
                mResultPanel.RemoveOnHideCallback(_OnNotifyHideResultPanel);
            }
        }

        private IEnumerator _InitWhenShow()
        {
            if (!bInit)
            {
                yield return new WaitForEndOfFrame();
            }
            
            // Each Show starts from the cannot-fuse state before the list reopens.
            _ResetPanel();
            
            if (mGemListPanel != null)
            {
                // The list is opened with -1 in place of a page ID, the same value _OnClickIcon
                // uses when it refreshes the list.
                mGemListPanel.Show(-1);
            }
        }

        /// <summary>
        /// Restores the fusion area to full opacity, dims the button label and lifts the block.
        /// </summary>
        private void _ResetPanel()
        {
            if (mPanel != null)
            {
                mPanel.alpha = 1.0F;
            }

            if (mButtonLabel != null)
            {
                mButtonLabel.alpha = CANNOT_FUSION_ALPHA;
            }

            if (mBlockCollider != null)
            {
                mBlockCollider.enabled = false;
            }
        }

        private void _ResetWhenHide()
        {
            _ClearSlot();
            
            bConsume = false;
        }

        /// <summary>
        /// Maps ConsumeTempList entry i to slot i, so IconPositions must be at least as long as the
        /// list. An entry with a positive InstanceID shows its gem icon, reusing the slot's child
        /// or making one. Otherwise an existing icon is hidden and no new one is made. The list's
        /// instance IDs then decide the button state.
        /// </summary>
        public void UpdateFusionPanel()
        {
            List<InscriptionItem> items = InscriptionSystem.GetInstance().ConsumeTempList;
            //根据实例ID找到宝石的道具ID
            for (int i = 0; i < items.Count; i++)
            {
                //得到IconPositions[i]中镶嵌的宝石
                if (IconPositions[i] != null)
                {
                    if (IconPositions[i].childCount > 0)
                    {
                        Transform txIcon = IconPositions[i].GetChild(0);
                        if (txIcon != null)
                        {
                            if (items[i].InstanceID > 0)
                            {
                                txIcon.gameObject.SetActive(true);
                                int ID = items[i].ID;
                                BattleProp GemProp = BattlePropManager.GetInstance().GetData(ID);
                                if (GemProp != null)
                                {
                                    txIcon.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(GemProp);
                                }
                            }
                            else
                            {
                                txIcon.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (items[i].InstanceID > 0) 
                        {
                            GameObject IconGo = NGUITools.AddChild(IconPositions[i].gameObject, IconPrefab);
                            if (IconGo != null)
                            {
                                IconGo.SetActive(true);
                                int ID = items[i].ID;
                                BattleProp GemProp = BattlePropManager.GetInstance().GetData(ID);
                                if (GemProp != null)
                                {
                                    IconGo.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(GemProp);
                                }
                            }
                        }
                    }
                }
            }

            // The instance IDs of the listed items are what _IsFusion checks and what
            // _OnClickFusion sends.
            List<int> resultList = InscriptionSystem.GetInstance().GetInscriptionInstanceIDInInscriptionItemList(items);
            bool Iscounter = _IsFusion(resultList);
            _SetFusionStateInfo(Iscounter);
        }

        /// <summary>
        /// Cancels the temporary consume list in InscriptionSystem, then hides each slot's icon
        /// while keeping it for reuse.
        /// </summary>
        private void _ClearSlot()
        {
            InscriptionSystem.GetInstance().CancelTempConsumeInscription();

            if (IconPositions != null)
            {
                int iLen = IconPositions.Length;
                for (int i = 0; i < iLen; i++)
                {
                    if (IconPositions[i].childCount > 0)
                    {
                        IconPositions[i].GetChild(0).gameObject.SetActive(false);
                    }
                }
            }
        }
        //******************************************event*********************************************//
        private void _OnClickFusion(GameObject go)
        {
            // While a request is pending, further clicks do nothing.
            if (bClickFusion)
            {
                return;
            }

            List<int> list = InscriptionSystem.GetInstance().GetInscriptionInstanceIDInInscriptionItemList(InscriptionSystem.GetInstance().ConsumeTempList);
            // When the list fails _IsFusion, an error message is shown and no request is sent.
            if (!_IsFusion(list))
            {
				string Str = UIStringHelper.GetErrorInfo(140);
				PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(Str,MessageTipType.Default);
                return;
            }


            // The request goes out only when CLICK_INTERVAL has passed since the last accepted
            // button or slot click.
            if (Time.time - fLastTime > CLICK_INTERVAL)
            {
                InscriptionSystem.GetInstance().ReqFusionInscription(list);

                if (mBlockCollider != null)
                {
                    mBlockCollider.enabled = true;
                    // The timer starts only while this object is active, since Unity cannot run
                    // coroutines on an inactive object. Stopping it first keeps a single
                    // five-second timer.
                    if (gameObject.activeSelf)
                    {
                        StopCoroutine("ReconnectProtect");
                        StartCoroutine("ReconnectProtect", 5F);
                    }
                    
                }
                
                bConsume = true;
                bClickFusion = true;

                fLastTime = Time.time;
            }
        }

        /// <summary>
        /// Clicks within CLICK_INTERVAL of the last accepted click are ignored. Otherwise an active
        /// icon is hidden, the slot index is parsed from the slot's name, and that gem is taken out
        /// of the consume list. fLastTime is updated even when nothing was removed.
        /// </summary>
        private void _OnClickIcon(GameObject go)
        {
            if (Time.time - fLastTime > CLICK_INTERVAL)
            {
                Transform txIcon = go.transform;
                if (txIcon.childCount > 0)
                {
                    Transform IconPosGo = txIcon.GetChild(0);
                    if (IconPosGo != null && IconPosGo.gameObject.activeSelf)
                    {
                        IconPosGo.gameObject.SetActive(false);

                        int iIndex = 0;
                        int.TryParse(txIcon.name, out iIndex);

                        int insID = IconPosGo.GetComponent<InscriptionIcon>().CurrentInsID;
                        if (insID > 0)
                        {
                            InscriptionSystem.GetInstance().CancelOneTempConsumeInscription(iIndex);

                            if (mGemListPanel != null)
                            {
                                mGemListPanel.UpdateAllGemTypeList(-1);
                            }

                            // Removing a gem leaves a slot empty, so the button is dimmed without
                            // running _IsFusion again.
                            _SetFusionStateInfo(false);
                        }
                    }
                }

                fLastTime = Time.time;
            }
        }

        private void _SetFusionStateInfo(bool bok)
        {
            if (mButtonLabel)
            {
                mButtonLabel.alpha = bok ? 1.0F : CANNOT_FUSION_ALPHA;
            }
        }

        /// <summary>
        /// Requires at least five IDs and no 0 among them: [12,15,3,7,9] passes, [12,15,0,7,9]
        /// fails, and four IDs always fail.
        /// </summary>
        private bool _IsFusion(List<int> list)
        {
            bool isInsert = false;
            if (list == null || list.Count < 5)
                return false;

            int i = 0;
            for (; i < list.Count; i++)
            {
                if (list[i] == 0)
                {
                    isInsert = false;
                    break;
                }
            }
            if (i >= list.Count)
            {
                isInsert = true;
            }
            return isInsert;
        }

        private void _OnNotifyFusionGemItem(InscriptionItem item)
        {
            UpdateFusionPanel();
        }

        /// <summary>
        /// The fusion area was hidden for the result, so it is shown again, and Show resets the
        /// panel and reopens the list.
        /// </summary>
        private void _OnNotifyHideResultPanel()
        {
            if (objFusion != null)
            {
                objFusion.SetActive(true);
            }

            Show();
        }

        /// <summary>
        /// param must box an int. A non-positive ID still lifts the block and clears bClickFusion,
        /// but plays no animation and leaves the slots filled.
        /// </summary>
        private void _OnNotifyFusionSuccess(object param)
        {
            if (mBlockCollider != null)
            {
                mBlockCollider.enabled = false;
            }
            
            iNewGemID = (int)param;
            if (iNewGemID > 0)
            {
                bResult = true;
                selneRo.Project.Helper.UIAnimationHelper.Instance.PlayAnimation(mAnimation, strFusionAnim, true, 1.0F);
                StartCoroutine(WaitFusionAnim());
            }

            bClickFusion = false;
        }
        
        /// <summary>
        /// Waits for the clip's length before acting. The bResult check makes the result appear and
        /// the slots clear once for each success.
        /// </summary>
        private IEnumerator WaitFusionAnim()
        {
            yield return new WaitForSeconds(mAnimation.animation[strFusionAnim].length);
            if (bResult)
            {
                if (iNewGemID > 0)
                {
                    if (objFusion != null)
                    {
                        objFusion.SetActive(false);
                    }

                    if (mResultPanel != null)
                    {
                        mResultPanel.Show(iNewGemID, GemResultPanel.ProduceType.Fusion);
                    }
                }

                _ClearSlot();

                bResult = false;
            }
        }
        
        /// <summary>
        /// A fallback when no success event arrives within the given seconds: it lifts the block
        /// and re-enables the fuse button.
        /// </summary>
        private IEnumerator ReconnectProtect(float time)
        {
            yield return new WaitForSeconds(time);
            if (mBlockCollider != null)
            {
                mBlockCollider.enabled = false;
            }
            bClickFusion = false;
        }

    }
}
