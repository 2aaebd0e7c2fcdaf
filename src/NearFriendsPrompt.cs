/*
 * Shows a popup card for a nearby player: name, level, honor title and summoner icon, plus buttons
 * for adding a friend and for applying to a game. Awake copies animation names from a sibling
 * XDataNearFriendsPrompt, finds labels and buttons by fixed child paths and wires up click
 * handlers. _SetInfo reads the player from NearFriendData by character id and fills the card. If
 * the icon is not available locally, it requests a download, and _OnHttpDownloadComplete looks the
 * player up again by the stored id to apply the icon. _ShowPrompt and _HidePrompt both play
 * Prompt_Animation and differ only in the extra arguments passed to UIAnimationHelper.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.RemoteScript;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

public class NearFriendsPrompt : MonoBehaviour 
{
    #region Param

    private Animation _anim = null;

    private UILabel _labelName;
    private UILabel _labelLevel;
    private UILabel _labelHonor;
    private UILabel _labelState;
    private UITexture _texIcon;

    private GameObject _objBtnAddFriend;
    private GameObject _objBtnApplyGame;
    private GameObject _objBtn1V1;
    private GameObject _objBtn2V2;

    /// <summary>
    /// _CharId and _ServerId are set by _SetInfo and identify the player for the add-friend request
    /// and for the download callback.
    /// </summary>
    private int _CharId;

    private int _ServerId;

    public string Prompt_Animation;

    public string Prompt_ChangeButton_Animation;

    /// <summary>
    /// Label prefixes are read from the string table once per instance; each displayed value is
    /// appended to them.
    /// </summary>
    private string strName = UIHelper.getString(306);
    private string strLevel = UIHelper.getString(308);
    private string strHonor = UIHelper.getString(307);

    #endregion

    #region Interface

    void Awake()
    {
        var dataObj = GetComponent<XDataNearFriendsPrompt>();
        if (dataObj != null)
        {
            enabled = dataObj.enabled;
            Prompt_Animation = dataObj.Prompt_Animation;
            Prompt_ChangeButton_Animation = dataObj.Prompt_ChangeButton_Animation;
        }

        _anim = this.animation;

        var root = this.transform;

        // The prefab must contain these exact child paths; if one is missing, Find returns null
        // and the GetComponent call throws.
        _labelName = root.Find("Item/Label_Name").GetComponent<UILabel>();
        _labelLevel = root.Find("Item/Label_Level").GetComponent<UILabel>();
        _labelHonor = root.Find("Item/Label_Honor").GetComponent<UILabel>();
        _labelState = root.Find("Item/Label_State").GetComponent<UILabel>();
        _texIcon = root.Find("Item/Texture_Icon").GetComponent<UITexture>();

        _objBtnAddFriend = root.Find("Button_AddFriend").gameObject;
        _objBtnApplyGame = root.Find("Button_ApplyGame").gameObject;
        _objBtn1V1 = root.Find("Button_1V1").gameObject;
        _objBtn2V2 = root.Find("Button_2V2").gameObject;

        if (_objBtnAddFriend != null)
        {
            // Assigning onClick replaces any earlier handler on that listener instead of adding
            // another.
            UIEventListener.Get(_objBtnAddFriend).onClick = _OnClickAddFriend;
        }

        if (_objBtnApplyGame != null)
        {
            UIEventListener.Get(_objBtnApplyGame).onClick = _OnClickApplyGame;
        }

        if (_objBtn1V1 != null)
        {
            UIEventListener.Get(_objBtn1V1).onClick = _OnClick1V1;
        }

        if (_objBtn2V2 != null)
        {
            UIEventListener.Get(_objBtn2V2).onClick = _OnClick2V2;
        }

        var objLabelState = root.Find("Item/Label_State").gameObject;
        objLabelState.SetActive(false);

        Debug.Log("NearFriendsPrompt Start");
    }

    #endregion

    #region Button Method

    private void _OnClickAddFriend(GameObject go)
    {
        // The add request is raised as a UI event carrying a PlayerID built from the stored ids;
        // if _SetInfo has not run, both ids are zero.
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestAddFriend,
            new FriendSystem.PlayerID(_CharId, _ServerId));
    }

    private void _OnClickApplyGame(GameObject go)
    {
        PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(106), MessageTipType.Default);
    }

    private void _OnClick1V1(GameObject go)
    {

    }

    private void _OnClick2V2(GameObject go)
    {

    }

    #endregion

    #region Normal Function

    public void _SetInfo(int charId)
    {
        var targetInfo = TSingleton<NearFriendData>.GetInstance().GetNearFriendInfoFromCharId(charId);
        // An Id of -1 marks an unknown character, and the card is then left untouched.
        if (targetInfo.Id != -1)
        {
            _CharId = charId;

            _ServerId = targetInfo.serverId;

            _labelName.text = strName + targetInfo.name;
            _labelLevel.text = strLevel + targetInfo.Level.ToString();

            // Honor
            var honorData = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(targetInfo.Honor);
            if (honorData != null)
            {
                string strTitle = honorData.Title;
                _labelHonor.text = strHonor + strTitle;
            }

            // Icon ID
            CharData charData;
            TSingleton<CharManager>.GetInstance().ChatIconDic.TryGetValue(targetInfo.IconId, out charData);

            int serverId = targetInfo.serverId;
            // The icon is looked up by server id and icon id. If it is not found locally, the file
            // named after the icon id plus .jpg is requested, and the callback tries the lookup
            // again.
            Texture2D texture2d = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId, targetInfo.IconId.ToString());
            if (null != texture2d)
            {
                _texIcon.mainTexture = texture2d;
            }
            else
            {
                // If the texture file unfound in local file, try to get it from HTTP server
                TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(serverId, targetInfo.IconId.ToString() + ".jpg", _OnHttpDownloadComplete);
            }
        }
    }

    private void _OnHttpDownloadComplete(object param)
    {
        Debug.Log("_OnHttpDownloadComplete");
        if (_texIcon != null)
        {
            // The player is looked up again because the callback param is not used; if _SetInfo
            // ran again in the meantime, the latest _CharId is the one used.
            var targetInfo = TSingleton<NearFriendData>.GetInstance().GetNearFriendInfoFromCharId(_CharId);
            if (targetInfo.Id != -1)
            {
                int serverId = targetInfo.serverId;
                Texture2D texture2d = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId, targetInfo.IconId.ToString());
                if (null != texture2d)
                {
                    _texIcon.mainTexture = texture2d;
                }
                else
                {
                    Debug.Log("http download summonerIcon error!");
                }
            }
        }
    }


    public void _ShowPrompt()
    {
        UIAnimationHelper.Instance.PlayAnimation(_anim, Prompt_Animation);
    }


    public void _HidePrompt()
    {
        UIAnimationHelper.Instance.PlayAnimation(_anim, Prompt_Animation, false, 1);
    }

    private void _ShowApplyGameBtn()
    {
        UIAnimationHelper.Instance.PlayAnimation(_anim, Prompt_ChangeButton_Animation);
    }

    #endregion
}
