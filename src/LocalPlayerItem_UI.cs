/*
 * Shows one player's name, avatar and ready or waiting marker in the local room. UpdateShow stores
 * the Summoner and fills in the name and icon. The ready or wait markers are toggled only when the
 * host is found and this player's Mac differs from the host's, so the host's row keeps whatever
 * markers it had. The avatar comes from the UI manager's cache, or, on a miss, is requested and
 * applied later in a download callback.
 */
using UnityEngine;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo;
using UnityEngine.Events;
using PlayerUIManager;

public class LocalPlayerItem_UI : MonoBehaviour
{
    public enum PlayerState
    {
        Wait,
        Ready
    }

    #region 属性
    public int currentCharID { get; private set; }
    public Summoner currentPlayer { get; private set; }
    #endregion

    #region 数据
    public UILabel Name;
    public UITexture Icon;
    public GameObject ReadyState;
    public GameObject WaitState;
    private PlayerState currentState;
    #endregion
     
    public void UpdateShow(Summoner player)
    {
        // A null player leaves the previous player, state and display unchanged.
        if (player == null)
        {
            return;
        }
        currentPlayer = player;
        currentCharID = player.Id;
        _SetPlayerInfo();
        Debug.Log("mac =="+player.Mac+" ,is ready ="+player.IsReady);
        // IsReady true shows ReadyState and hides WaitState; false does the reverse.
        currentState = player.IsReady ? PlayerState.Ready : PlayerState.Wait;
        _UpdatePlayerStateInfo(currentState);
    }

    public void ResetPlayerItemInfo()
    {
        // Forces the wait marker on rows that are not the host's. Nothing happens before
        // UpdateShow or while no host is found.
        if (currentPlayer != null)
        {
            DmUserHandle host = ZapyaAndroid.Instance.findHost();
            if (host != null &&
                host.mac != currentPlayer.Mac)
            {
                _UpdatePlayerStateInfo(PlayerState.Wait);
            }
        }
    }

    void _UpdatePlayerStateInfo(PlayerState state)
    {
        if (currentPlayer != null)
        {
            DmUserHandle host = ZapyaAndroid.Instance.findHost();
            if (host != null &&
                host.mac != currentPlayer.Mac)
            {
                // 非主機
                bool isReady = state == PlayerState.Ready;
                NGUITools.SetActive(ReadyState, isReady);
                NGUITools.SetActive(WaitState, !isReady);
            }
        }
    }

    void _SetPlayerInfo()
    {
        if (currentPlayer != null)
        {
            if (Name)
            {
                Name.text = string.Format("{0}", currentPlayer.Name);
            }

            if (Icon)
            {
                // The icon lookup uses SrvID shifted right by 24 bits, i.e. its top byte; for
                // example, 0x03000010 gives 3.
                int srv = currentPlayer.SrvID >> 24;
                Texture2D tex = UIManager.Instance.GetSummonerIcon(srv, currentPlayer.HeadID.ToString());
                if (null != tex)
                {
                    Icon.mainTexture = tex;
                }
                else
                {
                    // On a cache miss, the download requests HeadID plus ".jpg", and the callback
                    // reads the cache again.
                    TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(srv, currentPlayer.HeadID.ToString() + ".jpg", _OnHttpDownloadNearComplete);
                }
            }            
        }
    }

    void _OnHttpDownloadNearComplete(object param)
    {
        int srv = currentPlayer.SrvID;
        Texture2D tex = UIManager.Instance.GetSummonerIcon(srv, currentPlayer.HeadID.ToString());
        if (null != tex && Icon)
        {
            Icon.mainTexture = tex;
        }
    }

    private void Awake()
    {
        // Copies the label, texture and marker references and the enabled flag from an attached
        // XDataLocalPlayerItem_UI.
        XDataLocalPlayerItem_UI info = this.GetComponent<XDataLocalPlayerItem_UI>();
        if (info != null)
        {
            this.enabled = info.enabled;
            Name = info.Name;
            Icon = info.Icon;
            ReadyState = info.ReadyState;
            WaitState = info.WaitState;
        }
    }
}
