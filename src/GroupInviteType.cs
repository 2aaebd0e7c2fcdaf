/*
 * Maps group members onto a fixed list of GroupPlayerItem slots, built once in Awake from the
 * XDataGroupInviteType component on the same object. Show puts the local player in slot 0 when
 * they own the group and in slot 1 otherwise. ShowFriendsInfo puts the team leader (CurTeamnerId)
 * in slot 0 and any other member in the first slot whose IsReset is true. Later calls find a
 * member's slot again by character ID to change its state or clear it, and Reset clears every slot
 * and the count together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

/// <summary>
/// Fills a fixed set of member slots for one group screen. iPlayerCount counts slots handed out so
/// far.
/// </summary>
public class GroupInviteType : MonoBehaviour
{
    public GroupType CurrentType
    {
        get; private set;
    }
    private List<GroupPlayerItem> mPlayerList = new List<GroupPlayerItem>();

    private bool bInit = false;
    /// <summary>
    /// It is raised before the capacity check in ShowFriendsInfo, and lowered only when a kick or
    /// exit finds a slot with the given ID.
    /// </summary>
    private int iPlayerCount = 0;

    void Awake()
    {        
        // _Init runs at most once, and bInit is set even when the data component is absent, which
        // leaves mPlayerList empty.
        if(!bInit)
        {
            _Init();
        }
    }

    public void Show()
    {
        ++iPlayerCount;
        _SetPlayerInfo();
    }

    public void ShowFriendsInfo(int CharId)
    {
        // 显示信息
        ++iPlayerCount;
        // With four slots, the fifth call raises the count to 5 and returns here without touching
        // any slot, and the count stays at 5.
        if (mPlayerList.Count < iPlayerCount)
            return;

        // Friends are looked up first, and only a character missing from the friend list falls
        // through to the in-team table of GroupInviteDataMgr.
        FriendData friend = selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.Instance.FriendList.Find(find => find.CharID == CharId);
        if(null != friend)
        {
            if (TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId == CharId)
            {
                mPlayerList[0].ShowFriendInfo(friend);
            }else
            {
                GroupPlayerItem _item =_GetEmptyItem();
                // _GetEmptyItem returns null when no slot is reset, and the member is then not
                // shown.
                if(null != _item)
                {
                    _item.ShowFriendInfo(friend);
                }
            }
        }else
        {
            if (TSingleton<GroupInviteDataMgr>.GetInstance().DictInTeamPlayerInfo.ContainsKey(CharId))
            {
                GroupInviteDataMgr.InTeamPlayerInfo mInTeamerPlayerInfo = TSingleton<GroupInviteDataMgr>.GetInstance().DictInTeamPlayerInfo[CharId];
                if (null != mInTeamerPlayerInfo)
                {
                    // A non-friend leader goes in slot 0; any other non-friend goes in the first
                    // empty slot.
                    GroupPlayerItem _slot = TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId == CharId ? mPlayerList[0] : _GetEmptyItem();
                    if (null != _slot)
                        _slot.ShowNoFriendInfo(mInTeamerPlayerInfo.charId, mInTeamerPlayerInfo.serverId, mInTeamerPlayerInfo.headId, mInTeamerPlayerInfo.name, mInTeamerPlayerInfo.isReady,mInTeamerPlayerInfo.headFrame);
                }
            }
        }       
    }

    public void SetPlayerState(int CharID, GroupPlayerState state)
    {
        GroupPlayerItem mPlayerItem = _GetPlayerItemByCharID(CharID);
        if (null != mPlayerItem)
        {
            mPlayerItem.SetState(state);
        }
    }

    public void KickPlayer(int CharId)
    {  
        GroupPlayerItem mPlayerItem = _GetPlayerItemByCharID(CharId);
        Debug.Log("Kick Player Item is null =" + (null == mPlayerItem));
        if (null != mPlayerItem)
        {
            mPlayerItem.Reset();
            // An unknown ID leaves both the slots and the count unchanged.
            --iPlayerCount;
        }        
    }

    public void ExitGroup(int charId)
    {
        GroupPlayerItem mPlayerItem = _GetPlayerItemByCharID(charId);
        if (null != mPlayerItem)
        {
            mPlayerItem.Reset();
            --iPlayerCount;
        }
    }

    public void Reset()
    {
        // Slots are reset in place rather than removed, so mPlayerList keeps the size set in
        // _Init.
        iPlayerCount = 0;
        for(int i =0, icount= mPlayerList.Count; i <icount; ++i)
        {
            mPlayerList[i].Reset();
        }
    }

    private void _Init()
    {
        XDataGroupInviteType mData = this.GetComponent<XDataGroupInviteType>();
        if (null != mData)
        {
            this.enabled = mData.enabled;
            CurrentType = mData.CurrentType;
            int count = mData.PlayerList.Count;
            mPlayerList.Clear();
            for (int i = 0; i < count; ++i)
            {
                // A slot object without a GroupPlayerItem gets one added, so each PlayerList entry
                // yields one slot in the same order, which keeps indexes 0 and 1 tied to the
                // leader and self positions.
                GroupPlayerItem item = mData.PlayerList[i].gameObject.GetComponent<GroupPlayerItem>();
                if (null == item)
                    item = mData.PlayerList[i].gameObject.AddComponent<GroupPlayerItem>();

                mPlayerList.Add(item);
            }

        }
        bInit = true;
    }

    private void _SetPlayerInfo()
    {
        if (null == mPlayerList || mPlayerList.Count <= 0 )
            return;

        if(TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
        {
            mPlayerList[0].ShowSelfInfo();
        }
        else
        {
            // A single-slot layout has no place for a non-owner's own entry, so nothing is shown.
            if(mPlayerList.Count > 1)
                mPlayerList[1].ShowSelfInfo();
        }
    }

    private GroupPlayerItem _GetPlayerItemByCharID(int CharId)
    {        
        return mPlayerList.Find(data => data.CurrentCharID == CharId);
    }

    private GroupPlayerItem _GetEmptyItem()
    {
        return mPlayerList.Find(data => data.IsReset);
    }
}
