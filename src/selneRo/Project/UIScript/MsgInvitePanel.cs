/*
 * Slide-in panel listing pending invites. Awake finds the tween, grid, item prefab and return
 * button, and subscribes four UI logic events, which OnDestroy removes. _UpdateMsgList sizes the
 * grid to MsgInviteDataMgr's message count and hands each child its data through
 * SendMessage("UpdateItem"), which MsgInviteItem handles. Show plays the tween forward and
 * rebuilds the list. Hide plays it back and calls base.Hide 0.8 s later from a coroutine.
 * Responses, errors and deletions that leave no invites switch the game state to MainMenu through
 * _OnClickReturn.
 */
#region using

using UnityEngine;
using System.Collections;
using xGameUtility;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.RemoteScript;
using UnityEngine.Events;

#endregion

namespace selneRo.Project.UIScript
{
    public class MsgInvitePanel : NGUIBasePanel
    {
        #region Member

        private Transform           _transCache         = null;

        private TweenPosition       _tweenPos           = null;

        private Transform           _transMsgListRoot   = null;

        private GameObject          _prefabMsgInviteItem = null;

        private GameObject _objBtnReturn = null;
        #endregion

        #region Impletment

        protected override void Awake()
        {
            // _transCache must be set before _Init, which finds every child through it.
            _transCache = base.transform;
            base.Awake();

            _Init();
        }

        public override void Show()
        {
            // Cancels a pending _OnMoveOut, so reopening within 0.8 s of Hide is not followed by
            // the delayed base.Hide closing the panel again.
            StopAllCoroutines();
            base.Show();
            if (null != _tweenPos)
            {
                _tweenPos.Play(true);
            }
            _objBtnReturn.SetActive(true);
            _UpdateMsgList(null);
            StartCoroutine(this.delayHideAllFont(0.8f));
        }
        
        IEnumerator delayHideAllFont(float time)
        {
            yield return new WaitForSeconds(time);
        }

        /// <summary>
        /// Returns true at once, although base.Hide runs only after the 0.8 s tween-out.
        /// </summary>
        public override bool Hide()
        {
            StopAllCoroutines();
            if (null != _tweenPos)
            {
                _tweenPos.Play(false);
            }
            _objBtnReturn.SetActive(false);
            StartCoroutine(this._OnMoveOut(0.8f));
            return true;
        }

        IEnumerator _OnMoveOut(float time)
        {
            yield return new WaitForSeconds(time);
            base.Hide();
        }

        void _Init()
        {
            _tweenPos = _transCache.Find("ComPanel").GetComponent<TweenPosition>();

            _transMsgListRoot = _transCache.Find("ComPanel/MsgList/Grid");
            // Loaded once here; PreparePrefab reuses it on every list update.
            _prefabMsgInviteItem = (GameObject)xGameUtility.FS.LoadUI("UIPrefab/MainInterface/GroupInvite/MsgInviteItem", typeof(GameObject));

            _objBtnReturn = _transCache.Find("Right/Btn_Return").gameObject;
            UIEventListener.Get(_objBtnReturn).onClick = _OnClickReturn;

            // These four subscriptions must match the removals in OnDestroy one for one.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_FRIEND, _UpdateMsgList);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_FRIEND_INVITE, _NotifyDelInviteGroupInfo);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_PK, _NotifyResponseInviteResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_INVITE_ERROR, _NotifyResponseInviteError);
            _UpdateMsgList(null);
        }

        protected override void OnDestroy()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_FRIEND, _UpdateMsgList);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_FRIEND_INVITE, _NotifyDelInviteGroupInfo);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_PK, _NotifyResponseInviteResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.RESPONSE_INVITE_ERROR, _NotifyResponseInviteError);
            base.OnDestroy();
        }

        void _NotifyDelInviteGroupInfo(System.Object param)
        {
            // Does nothing while the panel is inactive. It returns to the main menu only when no
            // invites remain and the last response was not an agree, so an agree that empties the
            // list does not trigger the return here.
            if (false == this.gameObject.activeSelf)
            {
                return;
            }
            _UpdateMsgList(null);
            if (MsgInviteDataMgr.GetInstance().m_listMsgInvite.Count == 0
                && MsgInviteDataMgr.GetInstance().InviteResponseAgree == false)
            {
                _OnClickReturn(null);
            }
        }

        void _NotifyResponseInviteError(System.Object param)
        {
            // Unlike the deletion handler, this one runs even while the panel is inactive.
            if (MsgInviteDataMgr.GetInstance().m_listMsgInvite.Count == 0)
            {
                _OnClickReturn(null);
            }
        }

        void _NotifyResponseInviteResult(System.Object param)
        {
            // The parameter is unboxed as an int. Only a result of 0 is handled, and only when the
            // responding friend id equals the player's own charId and no invites remain.
            int result = (int)param;
            if(result == 0)
            {
                if (MsgInviteDataMgr.GetInstance().CurResponseFriendId == UserData.GetInstance().charId)
                {
                    if (MsgInviteDataMgr.GetInstance().m_listMsgInvite.Count == 0)
                    {
                        _OnClickReturn(null);
                    }
                }
            }
        }

        void _UpdateMsgList(System.Object param)
        {
            Debug.Log("MsgInvitePanel _UpdateMsgList");

            // The grid is sized to the full count, including entries whose _teamID is -1. Those
            // children receive no UpdateItem. The childCount check stops the loop if the grid ends
            // up with fewer children than entries.
            UIHelper.PreparePrefab(_transMsgListRoot, MsgInviteDataMgr.GetInstance().m_listMsgInvite.Count, _prefabMsgInviteItem);
            // 批量更新搜索列表的data数据
            for (int i = 0; i < MsgInviteDataMgr.GetInstance().m_listMsgInvite.Count; ++i)
            {
                MsgInviteDataMgr.MsgInviteData data =   MsgInviteDataMgr.GetInstance().GetDataFromIdx(i);
                if(data._teamID == -1)
                    continue;
                if (_transMsgListRoot.childCount <= i)
                {
                    break;
                }

                Transform child = _transMsgListRoot.GetChild(i);
                // DontRequireReceiver lets a child without a matching handler pass without error.
                child.SendMessage("UpdateItem", data,SendMessageOptions.DontRequireReceiver);
            }
        }

        void _OnClickReturn(GameObject go)
        {
            Debug.Log("_OnClickReturn");
            TSingleton<GameStateManager>.GetInstance().ChangeState(Project.Assets.Scripts.GameStates.GameState.MainMenu);
        }

        #endregion Impletment

    }
}
