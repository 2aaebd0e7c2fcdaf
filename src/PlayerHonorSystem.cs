/*
 * Keeps the client's honor ranking data: a friend honor list that holds the player's own entry,
 * friend ladder and rank-battle lists, and paged strongest, god-king and ladder-king lists filled
 * from server pages. Request methods send rank ranges through NetManager, and the internal
 * OnServerNotify handlers later merge each reply into the matching list, move that list's page
 * counter and fire its callbacks. Friend lists are rebuilt from FriendData and the own entry from
 * UserData or CharBattleInfo, matched by PlayerID, with the own entry carried over on rebuilds.
 * Sorting and detail text go through a Lua state loaded once in the constructor. Lookups return
 * live entries, and the read-only views wrap the same lists, so later changes show through them.
 */
using UnityEngine;using UnityEngine.Events;using xGameUtility;using System;using System.Collections.Generic;using selneRo.Project.Assets.Scripts.RemoteScript;using xGameUtility.Unilua;using selneRo.DataManager.HonorData;using selneRo.Project.Assets.Scripts.DataManager;using selneRo.Project.Assets.Scripts.DataManager.Friend;using selneRo.GameLogic.Others.CharactorInfoSystem;namespace selneRo.GameLogic.Others.HonorSystem{public class PlayerHonorSystem:TSingleton<PlayerHonorSystem>,IDisposable{
#region private variables
/// <summary>
/// Page size for the strongest, god-king and ladder-king requests. Each request asks for the next
/// 20 ranks after the entries already held.
/// </summary>
private const int STRONGEST_UNIT_COUNT = 20;
/// <summary>
/// Number of strongest entries held, used as the paging offset. Zero means the next strongest reply
/// replaces the list instead of extending it.
/// </summary>
private int iStrongestCount = 0;
/// <summary>
/// Count of god-king entries held. It works like iStrongestCount: it is the offset for the next
/// page, and zero means the next reply clears the list first.
/// </summary>
private int mGodKingRankCount = 0;
/// <summary>
/// Count of ladder-king entries held, with the same paging role for the ladder-king list.
/// </summary>
private int mLadderKingCount = 0;
private List<PlayerHonorInfo> mFriendHonorInfoList = new List<PlayerHonorInfo>(); //玩家所有者信息列表
private UnityAction<IList<PlayerHonorInfo>> m_listChangedCallback; //玩家所有者信息列表改变回调
private List<PlayerHonorInfo> m_listStrongest = new List<PlayerHonorInfo>(); //最强玩家列表
private UnityAction<IList<PlayerHonorInfo>> m_StrongestChangedCallback; //最强玩家列表改变回调
private List<PlayerHonorInfo> mGodKingRankList = new List<PlayerHonorInfo>(); //排位争霸王者列表
private UnityAction<IList<PlayerHonorInfo>> mGodKingRankListChangedCallback; //排位争霸王者列表改变回调
private List<PlayerHonorInfo> mGodInfoList = new List<PlayerHonorInfo>(); //好友排位争霸信息列表
private List<PlayerHonorInfo> mLadderList = new List<PlayerHonorInfo>(); //好友天梯信息列表
/// <summary>
/// Takes no arguments, so handlers read the own entry themselves through the lookups.
/// </summary>
private UnityAction mMyHonorInfoChangedCallback; //玩家自己信息列表改变回调
private List<PlayerHonorInfo> mLadderKingList = new List<PlayerHonorInfo>(); //天梯王者列表
private UnityAction mLadderKingListChangedCallback; //天梯王者列表改变回调
/// <summary>
/// Set once in the constructor. When it is null, sorting yields 0 and detail lookups yield an empty
/// string.
/// </summary>
private xGameLuaMgr m_luaState;
#endregion
#region properties
/// <summary>
/// Created lazily on first access. Dispose does not reset either manager, so the same instance
/// survives a Dispose.
/// </summary>
public FriendHonorMgr					friendMgr	{get{if (mFriendMgr == null){mFriendMgr = new FriendHonorMgr();}return mFriendMgr;}}
private FriendHonorMgr mFriendMgr;
public KingHonorMgr					kingMgr	{get{if (mKingMgr == null){mKingMgr = new KingHonorMgr();}return mKingMgr;}}
private KingHonorMgr mKingMgr;
/// <summary>
/// AsReadOnly wraps the live list. Callers can't add or remove entries, but later changes show
/// through, and the entries themselves stay mutable.
/// </summary>
public IList<PlayerHonorInfo> AllInfo{get{return mFriendHonorInfoList.AsReadOnly();}}
public IList<PlayerHonorInfo> GodKingList{get{return mGodKingRankList.AsReadOnly();}}
public IList<PlayerHonorInfo> GodList{get{return mGodInfoList.AsReadOnly();}}
public IList<PlayerHonorInfo> ladderList{get{return mLadderList.AsReadOnly();}}
public IList<PlayerHonorInfo> ladderKingList{get{return mLadderKingList.AsReadOnly();}}
#endregion
#region interfaces
/// <summary>
/// LUA_FILE_PATH is a static field, so it is already set when this constructor runs. A failed load
/// is only logged and does not throw.
/// </summary>
public PlayerHonorSystem(){m_luaState = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);if (m_luaState == null){DevDebug.LogError(String.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));}}
/// <summary>
/// Only entries in the honor friend list are disposed. The other lists are just cleared, with their
/// page counts, and the own-info changed callback is kept.
/// </summary>
public void Dispose(){for (int i = 0; i < mFriendHonorInfoList.Count; ++i){mFriendHonorInfoList[i].Dispose();}mFriendHonorInfoList.Clear();m_listChangedCallback = null;m_listStrongest.Clear();iStrongestCount = 0;m_StrongestChangedCallback = null;mGodKingRankList.Clear();mGodKingRankCount = 0;mGodKingRankListChangedCallback = null;mGodInfoList.Clear();mLadderList.Clear();mLadderKingList.Clear();mLadderKingCount = 0;mLadderKingListChangedCallback = null;}
/// <summary>
/// Drops the request without notice unless iEndRank is greater than iStartRank and iLevel is within
/// 0..MaxLevel inclusive. For example, (3, 1, 20) is sent with protocol code 1, while (3, 20, 20)
/// or (-1, 1, 20) sends nothing.
/// </summary>
public void RequestHonorLevelPlayer(int iLevel, int iStartRank, int iEndRank){if (iEndRank <= iStartRank){return;}if (iLevel < 0 || iLevel > TSingleton<PlayerHonorDataManager>.GetInstance().MaxLevel){return;}TSingleton<NetManager>.GetInstance().SendToHonorProtcol(1, iLevel, iStartRank, iEndRank);}
/// <summary>
/// Requests ranks iStrongestCount+1 through iStrongestCount+20. With 20 entries held, that is
/// 21..40. After a reset, 1..20 is requested, and the reply then clears the old list. The reply
/// handler skips PlayerIDs already in the list, so the counter grows only by new players.
/// </summary>
public void RequestStrongestHonorLevelPlayer(bool bReset = false){if (bReset){iStrongestCount = 0;}TSingleton<NetManager>.GetInstance().SendToHonorProtcol(3, iStrongestCount + 1, iStrongestCount + STRONGEST_UNIT_COUNT);}
/// <summary>
/// Pages the same way as the strongest request, offset by mGodKingRankCount. The reply handler
/// appends without checking for duplicates.
/// </summary>
public void RequestGodKingsList(bool bReset = false){if (bReset){mGodKingRankCount = 0;}TSingleton<NetManager>.GetInstance().SendToHonorProtcol(50, mGodKingRankCount + 1, mGodKingRankCount + STRONGEST_UNIT_COUNT);}
/// <summary>
/// The offset comes from mLadderKingCount, so this paging is tracked apart from the god-king pages
/// even though the same protocol code is sent.
/// </summary>
public void RequestLadderKingList(bool bReset){if (bReset){mLadderKingCount = 0;}TSingleton<NetManager>.GetInstance().SendToHonorProtcol(50, mLadderKingCount + 1, mLadderKingCount + STRONGEST_UNIT_COUNT);}
/// <summary>
/// Registration builds a multicast delegate, and each added handler is called in order. Adding the
/// same handler twice makes it run twice.
/// </summary>
public void AddMyHonorInfoChangedCallback(UnityAction callback){if (mMyHonorInfoChangedCallback == null){mMyHonorInfoChangedCallback = callback;}else{mMyHonorInfoChangedCallback = (UnityAction)Delegate.Combine(mMyHonorInfoChangedCallback, callback);}}
/// <summary>
/// Removing a handler that isn't registered leaves the chain unchanged. Removing the last one
/// leaves the field null, which the notify methods check for.
/// </summary>
public void RemoveMyHonorInfoChangedCallback(UnityAction callback){if (mMyHonorInfoChangedCallback != null){mMyHonorInfoChangedCallback = (UnityAction)Delegate.Remove(mMyHonorInfoChangedCallback, callback);}}
public void AddHonorListChangedCallback(UnityAction<IList<PlayerHonorInfo>> callback){if (m_listChangedCallback == null){m_listChangedCallback = callback;}else{m_listChangedCallback = (UnityAction<IList<PlayerHonorInfo>>)Delegate.Combine(m_listChangedCallback, callback);}}
public void RemoveHonorListChangedCallback(UnityAction<IList<PlayerHonorInfo>> callback){if (m_listChangedCallback != null){m_listChangedCallback = (UnityAction<IList<PlayerHonorInfo>>)Delegate.Remove(m_listChangedCallback, callback);}}
public void AddStrongestHonorListChangedCallback(UnityAction<IList<PlayerHonorInfo>> callback){if (m_StrongestChangedCallback == null){m_StrongestChangedCallback = callback;}else{m_StrongestChangedCallback = (UnityAction<IList<PlayerHonorInfo>>)Delegate.Combine(m_StrongestChangedCallback, callback);}}
public void RemoveStrongestHonorListChangedCallback(UnityAction<IList<PlayerHonorInfo>> callback){if (m_StrongestChangedCallback != null){m_StrongestChangedCallback = (UnityAction<IList<PlayerHonorInfo>>)Delegate.Remove(m_StrongestChangedCallback, callback);}}
public void AddGodKingRankListChangedCallback(UnityAction<IList<PlayerHonorInfo>> callback){if (mGodKingRankListChangedCallback == null){mGodKingRankListChangedCallback = callback;}else{mGodKingRankListChangedCallback = (UnityAction<IList<PlayerHonorInfo>>)Delegate.Combine(mGodKingRankListChangedCallback, callback);}}
public void RemoveGodKingRankListChangedCallback(UnityAction<IList<PlayerHonorInfo>> callback){if (mGodKingRankListChangedCallback != null){mGodKingRankListChangedCallback = (UnityAction<IList<PlayerHonorInfo>>)Delegate.Remove(mGodKingRankListChangedCallback, callback);}}
public void AddLadderKingListChangedCallback(UnityAction callback){if (mLadderKingListChangedCallback == null){mLadderKingListChangedCallback = callback;}else{mLadderKingListChangedCallback = (UnityAction)Delegate.Combine(mLadderKingListChangedCallback, callback);}}
public void RemoveLadderKingListChangedCallback(UnityAction callback){if (mLadderKingListChangedCallback != null){mLadderKingListChangedCallback = (UnityAction)Delegate.Remove(mLadderKingListChangedCallback, callback);}}
/// <summary>
/// Calls handlers without arguments, so they read ladderKingList themselves.
/// </summary>
private void OnNotifyLadderKingListChanged(){if (mLadderKingListChangedCallback != null){mLadderKingListChangedCallback();}}
/// <summary>
/// 根据玩家角色ID获取某玩家信息
/// </summary>
/// <param name="uiPlayerID">玩家角色ID</param>
public PlayerHonorInfo GetInfoByPlayerID(int uiPlayerID){return mFriendHonorInfoList.Find(info => info.PlayerID == uiPlayerID);}
/// <summary>
/// 根据玩家角色ID获取某最强玩家信息
/// </summary>
public PlayerHonorInfo GetStrongestInfoByPlayerID(int uiPlayerID){return m_listStrongest.Find(info => info.PlayerID == uiPlayerID);}
/// <summary>
/// Each of these lookups is a linear search by PlayerID in one list and returns the first match or
/// null.
/// </summary>
public PlayerHonorInfo GetGodInfoByPlayerID(int playerId){return mGodInfoList.Find(find => find.PlayerID == playerId);}
public PlayerHonorInfo GetGodKingInfoByPlayerID(int charId){return mGodKingRankList.Find(data => data.PlayerID == charId);}
public PlayerHonorInfo GetLadderInfoByPlayerID(int playerId){return mLadderList.Find(find => find.PlayerID == playerId);}
public PlayerHonorInfo GetLadderKingInfoByPlayerID(int playerId){return mLadderKingList.Find(find => find.PlayerID == playerId);}
/// <summary>
/// Inserts or refreshes the own honor entry from UserData without firing any callback.
/// InitMyGodInfo and InitMyLadderInfo do the same for the God and Ladder lists.
/// </summary>
public void InitMyHonorInfo(){PlayerHonorInfo playerHonorInfo = mFriendHonorInfoList.Find(data => data.PlayerID == UserData.GetInstance().charId);if (playerHonorInfo == null){var info = new PlayerHonorInfo();info.CopyFromUserData(HonorTypeDefine.Honor);mFriendHonorInfoList.Add(info);}else{playerHonorInfo.CopyFromUserData(HonorTypeDefine.Honor);}}
public void InitMyGodInfo(){PlayerHonorInfo playerHonorInfo = GetGodInfoByPlayerID(UserData.GetInstance().charId);if (playerHonorInfo == null){var info = new PlayerHonorInfo();info.CopyFromUserData(HonorTypeDefine.God);mGodInfoList.Add(info);}else{playerHonorInfo.CopyFromUserData(HonorTypeDefine.God);}}
public void InitMyLadderInfo(){PlayerHonorInfo Info = GetLadderInfoByPlayerID(UserData.GetInstance().charId);if (Info == null){var playerHonorInfo = new PlayerHonorInfo();playerHonorInfo.CopyFromUserData(HonorTypeDefine.Ladder);mLadderList.Add(playerHonorInfo);}else{Info.CopyFromUserData(HonorTypeDefine.Ladder);}}
/// <summary>
/// 根据好友列表创建玩家信息列表
/// </summary>
/// <param name="friendList">好友数据列表</param>
public void CreateHonorInfosFromFriendList(List<FriendData> friendList){if (friendList.Count == 0){PlayerHonorInfo selfPlayerHonorInfo = GetInfoByPlayerID(UserData.GetInstance().charId);mFriendHonorInfoList.Clear();mFriendHonorInfoList.Add(selfPlayerHonorInfo);}else{//删除好友数据中已经没有的玩家
// Walks backwards so that removing an entry doesn't shift the ones still to be checked. An entry
// stays if some friend has its PlayerID, or if it is the own entry: friendList is non-empty here,
// so Exists matches the own entry.
for (int i = mFriendHonorInfoList.Count - 1; i >= 0; i--){bool bFind = friendList.Exists(friend => (friend.CharID == mFriendHonorInfoList[i].PlayerID || mFriendHonorInfoList[i].PlayerID == UserData.GetInstance().charId));if (!bFind){mFriendHonorInfoList.Remove(mFriendHonorInfoList[i]);}}//更新或创建记录
// On a match, nIndex is decremented before the break so that it ends below Count and the add
// branch is skipped. For example, with 3 entries and a match at index 2, nIndex becomes 1 and
// nothing is added. With no match, the loop ends at nIndex == 3 and a new entry is appended.
for (int i = 0; i < friendList.Count; i++){int nIndex;for (nIndex = 0; nIndex < mFriendHonorInfoList.Count; nIndex++){if (mFriendHonorInfoList[nIndex].PlayerID == friendList[i].CharID){mFriendHonorInfoList[nIndex].CopyFromFriendData(friendList[i], HonorTypeDefine.Honor);nIndex--;break;}}if (nIndex >= mFriendHonorInfoList.Count){PlayerHonorInfo playerHonorInfo = new PlayerHonorInfo();playerHonorInfo.CopyFromFriendData(friendList[i], HonorTypeDefine.Honor);mFriendHonorInfoList.Add(playerHonorInfo);}}}_NotifyListChanged();}
/// <summary>
/// 根据好友数据创建排位战争霸信息列表
/// </summary>
/// <param name="friendList">好友数据列表</param>
public void CreateGodInfoByFriendList(List<FriendData> friendList){if (friendList == null){DevDebug.LogError("The friend list is null!");return;}if (mGodInfoList.Count > 0){if (mGodInfoList.Exists(data => data.PlayerID == UserData.GetInstance().charId)){PlayerHonorInfo playerHonorInfo = GetGodInfoByPlayerID(UserData.GetInstance().charId);mGodInfoList.Clear();mGodInfoList.Add(playerHonorInfo);}else{mGodInfoList.Clear();}}for (int i = 0, count = friendList.Count; i < count; ++i){PlayerHonorInfo honorInfo = new PlayerHonorInfo();honorInfo.CopyFromFriendData(friendList[i], HonorTypeDefine.God);mGodInfoList.Add(honorInfo);}}
/// <summary>
/// 根据好友数据创建天梯战信息列表
/// </summary>
/// <param name="friendList">好友数据列表</param>
public void CreateLadderInfoByFriendList(List<FriendData> friendList){if (friendList == null){DevDebug.LogError("The friend list is null!");return;}if (mLadderList.Count > 0){if (mLadderList.Exists(data => data.PlayerID == UserData.GetInstance().charId)){PlayerHonorInfo playerHonorInfo = GetLadderInfoByPlayerID(UserData.GetInstance().charId);mLadderList.Clear();mLadderList.Add(playerHonorInfo);}else{mLadderList.Clear();}}for (int i = 0, count = friendList.Count; i < count; ++i){PlayerHonorInfo honorInfo = new PlayerHonorInfo();honorInfo.CopyFromFriendData(friendList[i], HonorTypeDefine.Ladder);mLadderList.Add(honorInfo);}}
/// <summary>
/// 根据自己的信息更新自己的对象
/// </summary>
public void CreateHonorInfo(CharBattleInfo charBattleInfo){int nIndex;for (nIndex = 0; nIndex < mFriendHonorInfoList.Count; nIndex++){if (mFriendHonorInfoList[nIndex].PlayerID == UserData.GetInstance().charId){mFriendHonorInfoList[nIndex].UpdateFromUserData(charBattleInfo, HonorTypeDefine.Honor);nIndex--;break;}}if (nIndex >= mFriendHonorInfoList.Count){PlayerHonorInfo playerHonorInfo = new PlayerHonorInfo();playerHonorInfo.UpdateFromUserData(charBattleInfo, HonorTypeDefine.Honor);mFriendHonorInfoList.Add(playerHonorInfo);}_NotifyListChanged();}
/// <summary>
/// 根据玩家自己的信息更新排位争霸信息
/// </summary>
/// <param name="charBattleInfo">玩家数据</param>
public void CreateGodInfoByCharBattleInfo(CharBattleInfo charBattleInfo){if (mGodInfoList.Exists(data => data.PlayerID == UserData.GetInstance().charId)){PlayerHonorInfo playerHonorInfo = GetGodInfoByPlayerID(UserData.GetInstance().charId);playerHonorInfo.UpdateFromUserData(charBattleInfo, HonorTypeDefine.God);}else{PlayerHonorInfo playerHonorInfo = new PlayerHonorInfo();playerHonorInfo.UpdateFromUserData(charBattleInfo, HonorTypeDefine.God);mGodInfoList.Add(playerHonorInfo);}}
/// <summary>
/// 根据玩家自己的信息更新天梯战信息
/// </summary>
/// <param name="charBattleInfo">玩家数据</param>
public void CreateLadderInfoByCharBattleInfo(CharBattleInfo charBattleInfo){if (mLadderList.Exists(data => data.PlayerID == UserData.GetInstance().charId)){PlayerHonorInfo playerHonorInfo = GetLadderInfoByPlayerID(UserData.GetInstance().charId);playerHonorInfo.UpdateFromUserData(charBattleInfo, HonorTypeDefine.Ladder);}else{PlayerHonorInfo playerHonorInfo = new PlayerHonorInfo();playerHonorInfo.UpdateFromUserData(charBattleInfo, HonorTypeDefine.Ladder);mLadderList.Add(playerHonorInfo);}}
/// <summary>
/// 根据好友数据更新好友信息
/// </summary>
/// <param name="friend">好友数据</param>
public void UpdateHonorInfoFromFriendData(FriendData friend){if (mFriendHonorInfoList == null){DevDebug.LogError("There is no Friend Honor Info!");return;}if (friend == null){DevDebug.LogError("The param is null!");return;}PlayerHonorInfo honorInfo = mFriendHonorInfoList.Find(data => data.PlayerID == friend.CharID);if (honorInfo == null){DevDebug.LogError("There is no the friend in the list!");return;}honorInfo.CopyFromFriendData(friend, HonorTypeDefine.Honor);}
/// <summary>
/// 根据好友数据更新好友排位信息
/// </summary>
/// <param name="friend">好友数据</param>
public void UpdateGodInfoFromeFriendData(FriendData friend){if (mGodInfoList == null){DevDebug.LogError("There is no friend god info!");return;}if (friend == null){DevDebug.LogError("The friend is null!");return;}PlayerHonorInfo honorInfo = GetGodInfoByPlayerID(friend.CharID);if (honorInfo == null){DevDebug.LogError("There is no the friend in the list!");return;}honorInfo.CopyFromFriendData(friend, HonorTypeDefine.God);}
/// <summary>
/// 根据好友数据更新好友天梯信息
/// </summary>
/// <param name="friend">好友数据</param>
public void UpdateLadderInfoFromeFriendData(FriendData friend){if (mLadderList == null){DevDebug.LogError("There is no friend god info!");return;}if (friend == null){DevDebug.LogError("The friend is null!");return;}PlayerHonorInfo honorInfo = GetLadderInfoByPlayerID(friend.CharID);if (honorInfo == null){DevDebug.LogError("There is no the friend in the list!");return;}honorInfo.CopyFromFriendData(friend, HonorTypeDefine.Ladder);}
/// <summary>
/// 获取具体段位的信息列表
/// </summary>
/// <param name="iHonorLevel">请求的段位</param>
public List<PlayerHonorInfo> GetInfoListByHonorLevel(int iHonorLevel){List<PlayerHonorInfo> list = new List<PlayerHonorInfo>();for (int i = 0; i < mFriendHonorInfoList.Count; ++i){if (mFriendHonorInfoList[i].HonorLevel == iHonorLevel){list.Add(mFriendHonorInfoList[i]);}}return list;}
/// <summary>
/// Same live read-only view as the properties. A later strongest page shows through in a view taken
/// earlier.
/// </summary>
public IList<PlayerHonorInfo> GetStrongestHonorList(){return m_listStrongest.AsReadOnly();}
/// <summary>
/// Takes the shape of a Comparison&lt;PlayerHonorInfo&gt;. It passes each player's Honor, WinTimes,
/// LoseTimes and PlayerID to the Lua state and returns what _SortHonor yields, which is 0 when the
/// Lua state is missing or the call throws.
/// </summary>
public int SortHonor(PlayerHonorInfo p1,PlayerHonorInfo p2){int iResult=0;_SortHonor(p1.Honor,p1.WinTimes,p1.LoseTimes,p1.PlayerID,p2.Honor,p2.WinTimes,p2.LoseTimes,p2.PlayerID,out iResult);return iResult;}
/// <summary>
/// 如果type返回0返回荣誉信息。如果type返回1，返回天梯信息。如果type返回2，返回排位信息
/// </summary>
public PlayerHonorInfo GetHonorInfoByType(HonorTypeDefine type,int charId){PlayerHonorInfo playerHonorInfo = null;if (type == HonorTypeDefine.Honor){playerHonorInfo = GetInfoByPlayerID(charId);}else if (type == HonorTypeDefine.Ladder){playerHonorInfo = GetLadderInfoByPlayerID(charId);}else if (type == HonorTypeDefine.God){playerHonorInfo = GetGodInfoByPlayerID(charId);}return playerHonorInfo;}
/// <summary>
/// 如果type返回0返回荣誉列表。如果type返回1，返回天梯列表。如果type返回2，返回排位列表
/// </summary>
public List<PlayerHonorInfo> GetHonorListByType(HonorTypeDefine type){List<PlayerHonorInfo> honorList = null;if (type == HonorTypeDefine.Honor){honorList = mFriendHonorInfoList;}else if (type == HonorTypeDefine.Ladder){honorList = mLadderList;}else if (type == HonorTypeDefine.God){honorList = mGodInfoList;}return honorList;}
/// <summary>
/// 获取详细信息
/// </summary>
/// <param name="row">行数</param>
public string GetHonorDetaiInfo(int row,string value,int type){string strReturnValue = string.Empty;_GetHonorDetailInfo(row,value,type,out strReturnValue);return strReturnValue;}
/// <summary>
/// Only the honor friend list is searched. The method returns true at the first PlayerID match and
/// fires no callback. The two methods after it follow the same rule for RankFrameID and
/// HeadFrameID.
/// </summary>
public bool ModifyPlayerName(int iPlayerID,string value){bool bResult = false;for (int i = 0; i < mFriendHonorInfoList.Count; ++i){if (mFriendHonorInfoList[i].PlayerID == iPlayerID){mFriendHonorInfoList[i].PlayerName = value;bResult = true;break;}}return bResult;}
public bool ModifyPlayerRankFrame(int iPlayerID, int value){bool bResult = false;for (int i = 0; i < mFriendHonorInfoList.Count; ++i){if (mFriendHonorInfoList[i].PlayerID == iPlayerID){mFriendHonorInfoList[i].RankFrameID = value;bResult = true;break;}}return bResult;}
public bool ModifyPlayerHeadFrame(int iPlayerID, int value){bool bResult = false;for (int i = 0; i < mFriendHonorInfoList.Count; ++i){if (mFriendHonorInfoList[i].PlayerID == iPlayerID){mFriendHonorInfoList[i].HeadFrameID = value;bResult = true;break;}}return bResult;}
#endregion
#region event receiver
/// <summary>
/// 服务器通知列表信息
/// </summary>
/// <param name="listInfos">服务器通知列表信息</param>
internal void OnServerNotifyInfos(List<PlayerHonorInfo> listInfos){if (listInfos.Count <= 0){return;}PlayerHonorInfo self = GetInfoByPlayerID(UserData.GetInstance().charId);if (self != null){for (int i = 0; i < listInfos.Count; ++i){if (listInfos[i].PlayerID == UserData.GetInstance().charId){//非自己字段内存需要移除
// Runs only when the own entry exists and the reply contains it. Every non-own entry is then
// disposed before the list is cleared down to the own entry. Next, each incoming entry either
// becomes the list's object, getting the own ServerID when it is the player, or is copied into the
// existing entry with the same PlayerID.
for (int j = 0; j < mFriendHonorInfoList.Count; ++j){if (mFriendHonorInfoList[j].PlayerID != UserData.GetInstance().charId){mFriendHonorInfoList[j].Dispose();}}}}mFriendHonorInfoList.Clear();mFriendHonorInfoList.Add(self);_NotifyMyHonorInfoChanged();}for (int i = 0; i < listInfos.Count; ++i){PlayerHonorInfo oldPlayerInfo = GetInfoByPlayerID(listInfos[i].PlayerID);if (oldPlayerInfo == null){oldPlayerInfo = listInfos[i];if (listInfos[i].PlayerID == UserData.GetInstance().charId){oldPlayerInfo.ServerID = UserData.GetInstance().serverId;}mFriendHonorInfoList.Add(oldPlayerInfo);}else{oldPlayerInfo.Copy(listInfos[i]);}}_NotifyListChanged();}
/// <summary>
/// Merges into the list that matches the type: Honor, Ladder or God. For any other type, the lookup
/// and the list are both null, so new entries are dropped. The friend-list callback fires whatever
/// the type.
/// </summary>
internal void OnServerNotifyUpdateHonorInfo(HonorTypeDefine type,List<PlayerHonorInfo> listInfos){if (listInfos.Count <= 0){return;}for (int i = 0; i < listInfos.Count; ++i){PlayerHonorInfo oldPlayerInfo = GetHonorInfoByType(type, listInfos[i].PlayerID);if (oldPlayerInfo == null){oldPlayerInfo = listInfos[i];if (listInfos[i].PlayerID == UserData.GetInstance().charId){oldPlayerInfo.ServerID = UserData.GetInstance().serverId;}var playerList = GetHonorListByType(type);if (playerList != null){playerList.Add(oldPlayerInfo);}}else{oldPlayerInfo.Copy(listInfos[i]);}}_NotifyListChanged();}
internal void OnServerNotifyHonorRankUpdate(){}
/// <summary>
/// 服务器通知最强玩家列表
/// </summary>
/// <param name="listInfos">列表信息</param>
internal void OnServerNotifyStrongestInfos(List<PlayerHonorInfo> listInfos){if (listInfos.Count <= 0){return;}if (iStrongestCount == 0){m_listStrongest.Clear();}for (int i = 0; i < listInfos.Count; ++i){if (m_listStrongest.Find(data => data.PlayerID == listInfos[i].PlayerID) == null){m_listStrongest.Add(listInfos[i]);}}iStrongestCount = m_listStrongest.Count;_NotifyStrongestListChanged();}
/// <summary>
/// Entries are appended as they are, so a repeated page would add duplicates. With
/// mGodKingRankCount at 0, a 20-entry reply replaces the list and sets the count to 20, so the next
/// request asks for 21..40.
/// </summary>
internal void OnServerNotifyGodKingRankList(List<PlayerHonorInfo> listInfos){if (listInfos.Count <= 0){return;}if (mGodKingRankCount == 0){mGodKingRankList.Clear();}for(int i=0;i<listInfos.Count;++i){mGodKingRankList.Add(listInfos[i]);}mGodKingRankCount = mGodKingRankList.Count;NotifyGodKingRankListChanged();}
/// <summary>
/// Same paging as the god-king handler, but for the ladder-king list. The callback carries no list.
/// </summary>
internal void OnServerNotifyLadderKingList(List<PlayerHonorInfo> list){if (list.Count <=0){return;}if (mLadderKingCount==0){mLadderKingList.Clear();}for (int i=0;i<list.Count;++i){mLadderKingList.Add(list[i]);}mLadderKingCount=mLadderKingList.Count;OnNotifyLadderKingListChanged();}
/// <summary>
/// 服务器通知被请求玩家数据（针对玩家属性）
/// </summary>
/// <param name="iRoleID">角色id</param>
/// <param name="statics">荣誉统计信息</param>
internal void OnServerNotifyRoleHonorInfo(int iRoleID, HonorStatics statics){if (statics == null){return;}PlayerHonorInfo froleInfo = GetInfoByPlayerID(iRoleID);PlayerHonorInfo srscongestInfo = GetStrongestInfoByPlayerID(iRoleID);if (froleInfo == null && srscongestInfo == null){return;}if (froleInfo != null){froleInfo.RoleStatics = statics;}if (srscongestInfo != null){srscongestInfo.RoleStatics = statics;}}
/// <summary>
/// 服务器通知被请求玩家英雄信息（针对玩家英雄属性）
/// </summary>
/// <param name="iRoleID">角色id</param>
/// <param name="iHeroID">英雄id</param>
/// <param name="statics">荣誉统计信息</param>
internal void OnServerNotifyRoleHeroInfo(int iRoleID, int ServerID, int iHeroID, HonorStatics statics){if (statics == null){return;}PlayerHonorInfo froleInfo = GetInfoByPlayerID(iRoleID);PlayerHonorInfo srscongestInfo = GetStrongestInfoByPlayerID(iRoleID);if (froleInfo == null && srscongestInfo == null){return;}if (froleInfo != null){froleInfo.UpdateHonorHeroInfo(iHeroID, statics);}if (srscongestInfo != null){srscongestInfo.UpdateHonorHeroInfo(iHeroID, statics);}}
/// <summary>
/// Package path handed to UniluaManager in the constructor.
/// </summary>
private static string LUA_FILE_PATH = "Honor/Honor";    //lua脚本文件路径
/// <summary>
/// Name of the Lua global that _SortHonor fetches before pushing both players' four values.
/// </summary>
private static string LUA_FUN_SORT	= "HonorSort";		//排序函数
/// <summary>
/// Name of the Lua global that _GetHonorDetailInfo fetches before pushing row, value and type.
/// </summary>
private static string LUA_FUN_DETAILINFO	= "GetHonorDetailInfo";
/// <summary>
/// 荣誉系统排序函数
/// </summary>
private void _SortHonor(int honorLevel1,int winTimes1,int loseTimes1,int charId1,int honorLevel2,int winTimes2,int loseTimes2,int charId2,out int sort)
{sort=0;if (m_luaState==null) {return;}try {        	m_luaState.GetGlobal(LUA_FUN_SORT);        	m_luaState.PushInteger(honorLevel1);			m_luaState.PushInteger(winTimes1);			m_luaState.PushInteger(loseTimes1);			m_luaState.PushInteger(charId1);			m_luaState.PushInteger(honorLevel2);			m_luaState.PushInteger(winTimes2);			m_luaState.PushInteger(loseTimes2);			m_luaState.PushInteger(charId2);			sort=m_luaState.ToInteger(1);        	m_luaState.Pop(1);			        	return;        } catch (Exception e) {        	DevDebug.LogError(String.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_SORT, e));        }}
/// <summary>
/// 根据映射值与类型查找详细信息
/// </summary>
/// <param name="row">行数</param>
/// <param name="value">映射值</param>
/// <param name="type">荣誉系统类型</param>
private void _GetHonorDetailInfo(int row,string value,int type,out string strInfo)
{        strInfo = string.Empty;        if (m_luaState==null)        {            return;        }        try {        	m_luaState.GetGlobal(LUA_FUN_DETAILINFO);        	m_luaState.PushInteger(row);			m_luaState.PushString(value);			m_luaState.PushInteger(type);       	strInfo=m_luaState.ToString(1);        	m_luaState.Pop(1);			        	return;        } catch (Exception e) {        	DevDebug.LogError(String.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_DETAILINFO, e));        }}
#endregion
#region private methods
/// <summary>
/// Fired only from OnServerNotifyInfos, after the friend list has been reduced to the own entry.
/// </summary>
private void _NotifyMyHonorInfoChanged(){if (mMyHonorInfoChangedCallback != null){mMyHonorInfoChangedCallback();}}
/// <summary>
/// Every handler receives the same read-only view of the honor friend list. Handlers are invoked
/// one by one from the invocation list, so an exception in one stops the ones after it.
/// </summary>
private void _NotifyListChanged(){if (m_listChangedCallback != null){IList<PlayerHonorInfo> list = mFriendHonorInfoList.AsReadOnly();foreach (var del in m_listChangedCallback.GetInvocationList()){var callback = (UnityAction<IList<PlayerHonorInfo>>)del;if (callback != null){callback(list);}}}}
/// <summary>
/// Same pattern as _NotifyListChanged, but over the strongest list.
/// </summary>
private void _NotifyStrongestListChanged(){if (m_StrongestChangedCallback != null){IList<PlayerHonorInfo> list = m_listStrongest.AsReadOnly();foreach (var del in m_StrongestChangedCallback.GetInvocationList()){var callback = (UnityAction<IList<PlayerHonorInfo>>)del;if (callback != null){callback(list);}}}}
/// <summary>
/// Same pattern as _NotifyListChanged, but over the god-king list. It is fired only by
/// OnServerNotifyGodKingRankList.
/// </summary>
private void NotifyGodKingRankListChanged(){if (mGodKingRankListChangedCallback != null){IList<PlayerHonorInfo> List = mGodKingRankList.AsReadOnly();foreach(var del in mGodKingRankListChangedCallback.GetInvocationList()){var callback = (UnityAction<IList<PlayerHonorInfo>>)del;if (callback != null){callback(List);}}}}
#endregion
}}
