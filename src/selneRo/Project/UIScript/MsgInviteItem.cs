/*
 * One row of the invite list. MsgInvitePanel fills each row through SendMessage("UpdateItem").
 * UpdateItem copies the team, inviter, combat type and room password into fields, finds the
 * inviter's server id in the friend list, and fills the icon, head frame, name, honor title and
 * invite label. The agree and reject buttons act on those copied fields. For most combat modes
 * they raise a REQUEST_RESPONSE_INVITE event with the team id. For three solo match modes the
 * reject sends nothing, and the agree joins the room directly after a battle-count check. Either
 * button then updates MsgInviteDataMgr and removes the invite. A missing icon is downloaded, and
 * the completion callback retries the cache.
 */
#region using

using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript;
using selneRo.RemoteScript.Struct.RoomCommand.Send;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;

#endregion

namespace selneRo.Project.UIScript
{
    public class MsgInviteItem : MonoBehaviour
    {
        #region Member

        private Transform         _transCache     = null;
        private UITexture         _texIcon        = null;
        private UITexture         _texHeadFrame = null;
        private UILabel           _lbName         = null;
        private UILabel           _lbHonor        = null;
        private UILabel           _lbInviteType   = null;

        /// <summary>
        /// These three fields are copied from the last data passed to UpdateItem and stay 0 until
        /// then.
        /// </summary>
        private int               _teamID         = 0;
        private int               _teamnerID      = 0;
        private int               _teamnerIcon    = 0;

        /// <summary>
        /// Server of the inviter, taken from the friend list. If the inviter is not in that list,
        /// the field keeps its earlier value (0 on a fresh item).
        /// </summary>
        private int               _serverId;
		/// <summary>
		/// Decides which branch both buttons take.
		/// </summary>
		private RemoteCombatMode _inviteCombatType;		// 被邀请的战斗类型
		/// <summary>
		/// Used only when agreeing in one of the three solo match modes, where the room is joined
		/// directly.
		/// </summary>
		private string  _curRoomPassword; 
        #endregion

        #region Impletment

        void Awake()
        {
            print("===============================================");
            this._Init();
        }

        /// <summary>
        /// All paths are relative to the item root. The handlers are assigned with =, so they
        /// replace any earlier ones instead of stacking.
        /// </summary>
        void _Init()
        {
            _transCache     = transform;
            Debug.Log("msg invite item init" + (_transCache.Find("Node/Btn_Agree").gameObject == null));
            // The head frame is a child of the icon node.
            _texHeadFrame = _transCache.Find("Node/Texture_Icon/HeadFrame").GetComponent<UITexture>();
            _texIcon        = _transCache.Find("Node/Texture_Icon").GetComponent<UITexture>();
            _lbName         = _transCache.Find("Node/Label_Name").GetComponent<UILabel>();
            _lbHonor        = _transCache.Find("Node/Label_Level").GetComponent<UILabel>();
            _lbInviteType = _transCache.Find("Node/Label_Invite").GetComponent<UILabel>();

            UIEventListener.Get(_transCache.Find("Node/Btn_Agree").gameObject).onClick  = _OnClickEnsure;
            UIEventListener.Get(_transCache.Find("Node/Btn_Reject").gameObject).onClick = _OnClickReject;
        }

        void _OnClickEnsure(GameObject go)
        {
            Debug.Log("_OnClickEnsure");

            // The inviter is recorded as the current teammate and the invite panel is hidden
            // before any response goes out.
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr>.GetInstance().CurTeamnerId = _teamnerID;

            PlayerUIManager.UIManager.Instance.GetPanel<GroupInvitePanel>(UIDefine.GroupInvitePrefab).Hide();

			// In SOLO_CHEETAH_MATCH, SOLO_LEITAI_MATCH and SOLO_BAOZHA the player joins the room
			// directly. Every other mode sends a response with isAgree = 1 for the stored team id.
			if (_inviteCombatType != RemoteCombatMode.SOLO_CHEETAH_MATCH
				&& _inviteCombatType != RemoteCombatMode.SOLO_LEITAI_MATCH && _inviteCombatType != RemoteCombatMode.SOLO_BAOZHA) 
			{
				RequestResponseInviteSend.ResponseInviteData responseInviteData = new RequestResponseInviteSend.ResponseInviteData();
				responseInviteData.teamId = _teamID;
				responseInviteData.isAgree = 1;
				TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.REQUEST_RESPONSE_INVITE, responseInviteData);
			}
			else
			{
				// The value returned for the player's battle count gates the join. A positive
				// result, say 3, is formatted into UI string 1023 and shown as a message with no
				// join request. A result of 0 or below requests the join with the stored team id
				// and password.
				int curMax = TSingleton<UILuaManager>.GetInstance().BattleTimesForUnLockMode(-1, 2, TSingleton<UserData>.GetInstance().charBattleTimes);
				if (curMax > 0)
				{
					string desc = UIStringHelper.GetUIStringInfo(1023);
					desc = string.Format(desc, curMax);
					PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(desc, MessageTipType.Long);
				}
				else
				{
					RoomSystem.GetInstance().RequestJoinRoom(_teamID, _curRoomPassword);
				}
			}
			

            // 更新数据
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr>.GetInstance().InviteResponseAgree = true;
            // This runs in every branch, including when the join was blocked, so the invite leaves
            // the list either way.
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr>.GetInstance().RemoveMsg(_teamnerID);
        }

        void _OnClickReject(GameObject go)
        {
            Debug.Log("_OnClickReject");
			// The three solo match modes send no reject event. In every mode the flag is cleared
			// and the inviter's message is dropped from both lists.
			if (_inviteCombatType != RemoteCombatMode.SOLO_CHEETAH_MATCH
				&& _inviteCombatType != RemoteCombatMode.SOLO_LEITAI_MATCH && _inviteCombatType != RemoteCombatMode.SOLO_BAOZHA) 
			{
				RequestResponseInviteSend.ResponseInviteData responseInviteData = new RequestResponseInviteSend.ResponseInviteData();
				responseInviteData.teamId = _teamID;
				responseInviteData.isAgree = 0;
				TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.REQUEST_RESPONSE_INVITE, responseInviteData);
			}

            // With this flag false, MsgInvitePanel._NotifyDelInviteGroupInfo can return to the
            // main menu once the list is empty.
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr>.GetInstance().InviteResponseAgree = false;
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr>.GetInstance().RemoveMsg(_teamnerID);
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.Friend.MsgInviteDataMgr>.GetInstance().RemoveMsgAllList(_teamnerID);
        }

        /// <summary>
        /// Private, but called by name through SendMessage("UpdateItem") from MsgInvitePanel. A
        /// rename would make rows stop updating without any error, because the sender uses
        /// DontRequireReceiver.
        /// </summary>
        void UpdateItem(MsgInviteDataMgr.MsgInviteData data)
        {
            _teamID         = data._teamID;
            _teamnerID      = data._teamnerId;
            _teamnerIcon    = data._teamnerIcon;
			// The stored int is cast to RemoteCombatMode; it drives the button branches but not
			// the label.
			_inviteCombatType = (RemoteCombatMode)data._combatType;
			_curRoomPassword = data._roomPassword;

            List<FriendData> listFriend = selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.Instance.FriendList;
            // 获取该队友角色的serverid
            for (int i = 0; i < listFriend.Count; ++i)
            {
                // The loop has no break, so if the list held the id twice, the last match would
                // win.
                if (listFriend[i].CharID == _teamnerID)
                {
                    _serverId = listFriend[i].BelongServerID;
                }
            }

            if (null != _texIcon)
            {
                int sid = _serverId;
                // The cache is keyed by server id and the icon number as text. For icon 105 the
                // lookup uses "105", and a miss downloads "105.jpg"; _OnHttpDownloadComplete then
                // repeats this lookup.
                Texture2D texture = PlayerUIManager.UIManager.Instance.GetSummonerIcon(sid, _teamnerIcon.ToString());
                if (null != texture)
                {
                    _texIcon.mainTexture = texture;
                }
                else
                {
                    TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(sid, _teamnerIcon + ".jpg", new UnityEngine.Events.UnityAction<object>(this._OnHttpDownloadComplete));
                }
            }
            // Uses Unity's object-to-bool test, which is false for a missing or destroyed texture.
            if (_texHeadFrame)
            {
				_texHeadFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(data._teamnerHeadFrame);
            }
            _lbName.text    = data._teamnerName;

            // If no honor level matches, the label keeps whatever text it had.
            PlayerHonorData honorData =
                TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(data._honor);
            if (null != honorData)
            {
                _lbHonor.text = honorData.Title;
            }
            if (null != _lbInviteType)
            {
                // The label comes from the map and team modes, not from the stored combat type.
                _lbInviteType.text = _GetInviteType(data.mapMode, data.teamMode);
            }
           
        }
		
		/// <summary>
		/// Maps a combat mode to a UI string. The two solo match modes share string 1041, and any
		/// mode not listed yields an empty string.
		/// </summary>
		string _GetInviteType(RemoteCombatMode combatType)
		{
			string result = string.Empty;
			if(combatType == RemoteCombatMode.SOLO_LEITAI)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(12)); 
			}
			else if(combatType == RemoteCombatMode.TEAM_LEITAI_DOUBLE)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(14)); 
			}
			else if(combatType == RemoteCombatMode.TEAM_LEITAI_THREE)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(15)); 
			}
			else if(combatType == RemoteCombatMode.SOLO_CHEETAH)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(11)); 
			}
			else if(combatType == RemoteCombatMode.SOLO_CHEETAH_MATCH)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1041)); 
			}
			else if(combatType == RemoteCombatMode.SOLO_LEITAI_MATCH)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1041)); 
			}
			else if(combatType == RemoteCombatMode.SOLO_BAOZHA)
			{
				result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1042)); 
			}
			return result;
		}

        /// <summary>
        /// Same idea keyed by map and team mode. Race+RaceTmp and LeiJi+RaceTmp both give string
        /// 1041, Elite+Single gives 1024, and any other pair gives an empty label. The
        /// string.Format("{0}") wrapper turns a null lookup into an empty string.
        /// </summary>
        string _GetInviteType(CombatMapMode mapMode, CombatTeamMode teamMode)
        {
            string result = string.Empty;
            if (mapMode == CombatMapMode.LeiJi && teamMode == CombatTeamMode.Single)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(12));
            }
            else if (mapMode == CombatMapMode.Team && teamMode == CombatTeamMode.Single)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(14));
            }
            else if (mapMode == CombatMapMode.Team && teamMode == CombatTeamMode.Team)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(15));
            }
            else if (mapMode == CombatMapMode.Race && teamMode == CombatTeamMode.Single)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(11));
            }
            else if (mapMode == CombatMapMode.Race && teamMode == CombatTeamMode.RaceTmp)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1041));
            }
            else if (mapMode == CombatMapMode.LeiJi && teamMode == CombatTeamMode.RaceTmp)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1041));
            }
            else if (mapMode == CombatMapMode.Team && teamMode == CombatTeamMode.RaceTmp)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1042));
            }
            else if (mapMode == CombatMapMode.Elite && teamMode == CombatTeamMode.Single)
            {
                result = string.Format("{0}", UIStringHelper.GetUIStringInfo(1024));
            }
            return result;
        }

        /// <summary>
        /// Ignores its parameter and retries with the current _serverId and _teamnerIcon. If
        /// UpdateItem has meanwhile run for another inviter, that inviter's icon is the one shown.
        /// </summary>
        private void _OnHttpDownloadComplete(System.Object param)
        {
            Debug.Log("_OnHttpDownloadComplete");
            if (null != _texIcon)
            {
                int sid = _serverId;
                Texture2D texture = PlayerUIManager.UIManager.Instance.GetSummonerIcon(sid, _teamnerIcon.ToString());
                if (null != texture)
                {
                    _texIcon.mainTexture = texture;
                }
                else
                {
                    Debug.Log("http download summonerIcon error!");
                }
            }
        }

        #endregion Impletment
    }
}
