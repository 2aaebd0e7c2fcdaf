/*
 * Fills one honor-rank row: medal, star and rank-name images chosen by the entry's icon id, the
 * entry's minimum requirement as a number, and a character icon shown only on rows matching the
 * player's current honor level. UpdateInfo stores the entry and reruns the image and visibility
 * setup only when the parsed icon id changes. It always refreshes the character icon, which comes
 * from the local user's data and is downloaded when it is not cached. Awake may replace the
 * inspector references with those of an XDataPlayerRankItem1.
 */
using UnityEngine;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.DataManager.HonorData;
using xGameUtility;
using selneRo.RemoteScript;
using selneRo;
public class PlayerRankItem1 : MonoBehaviour
{
   #region Variables


    #region Public Functions / Variables
    public UITexture MedalTexture;
    public UITexture[] StarTextures;
    public UITexture CharIcon;
    public UILabel Num;
    public UISprite RankName;
    #endregion

    #region Private Functions / Variables
    /// <summary>
    /// Holds the icon id from the last refresh. It starts at 0, so an entry whose Icon is "0" does
    /// not trigger _SetInfo until another id has been shown.
    /// </summary>
    private int currentIconId;//当前头像
    PlayerHonorData mHonorData;
    #endregion

    #endregion

	#region Public Function
    /// <summary>
    /// 更新玩家对应的称号信息
    /// </summary>
    /// <param name="Info"></param>
	public void UpdateInfo(PlayerHonorData Info)
	{
		if (null == Info)
			return;

        mHonorData = Info;

        int iconId = 0;

        // A non-numeric Icon fails the parse and leaves the images as they were; the character
        // icon below is still refreshed.
        if (int.TryParse(Info.Icon, out iconId) && currentIconId != iconId)
        {
            currentIconId = iconId;

            _SetInfo();
        }

        _UpdateIcon();
	}
	#endregion

	#region private

    /// <summary>
    /// 设置图标信息
    /// </summary>
    private void _SetInfo()
    {
        if(null == mHonorData)
        {
            return;
        }

        string medalName = string.Empty;
        string starName = string.Empty;
        HonorImageData iamgeData = null;

        // When no image data exists for the id, the medal, stars and rank name keep their previous
        // values, but the icon visibility and number below are still updated.
        if(TSingleton<HonorDataImageManager>.GetInstance().GetImageDateByID(currentIconId,ref iamgeData))
        {
            medalName = iamgeData.MedalImageName;
            starName = iamgeData.StarImageName;

            if (MedalTexture != null)
            {
                MedalTexture.mainTexture = HonorImageManager.Instance.GetHonorMedelTexture(medalName);
            }

            // Every star slot gets the same texture, looked up once per slot by the star image
            // name.
            for (int i = 0, length = StarTextures.Length; i < length;i++ )
            {
                if(null != StarTextures[i])
                {
                     StarTextures[i].mainTexture = HonorImageManager.Instance.GetHonorStarTexture(starName);
                }
            }

            if (null != RankName)
            {
                RankName.spriteName = iamgeData.RankDesc;
            }
        }

        // Compares this row's HonorLevel with the player's current honor data, so only rows at the
        // player's level show the character icon.
        if ( mHonorData.HonorLevel == PlayerRankManager.Instance.GetCurrentHonorData().HonorLevel)
        {
            if(null != CharIcon)
            {
                GameObject iconObj = CharIcon.gameObject;

                if(!iconObj.activeSelf)
                {
                    iconObj.SetActive(true);
                }
            }
        }
        else
        {
            if (null != CharIcon)
            {
                GameObject iconObj = CharIcon.gameObject;

                if (iconObj.activeSelf)
                {
                    iconObj.SetActive(false);
                }
            }
        }

        int level = mHonorData.MinLimitation;

        if(null != Num)
        {
            Num.text = string.Format("{0}",level);
        }
    }

    private void _OnHttpDownloadComplete(object param)
    {
        if (null != CharIcon)
        {
            int serverid = TSingleton<UserData>.GetInstance().serverId;
            // Repeats the cache lookup after the download started in _UpdateIcon completes; if it
            // still misses, the icon is left unchanged.
            Texture2D icon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverid, TSingleton<UserData>.GetInstance().charHead.ToString());
            if (null != icon)
            {
                CharIcon.mainTexture = icon;
            }
        }
    }

    private void _UpdateIcon()
    {
        if (null != CharIcon)
        {
            int serverid = TSingleton<UserData>.GetInstance().serverId;
            Texture2D icon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverid, TSingleton<UserData>.GetInstance().charHead.ToString());
            if (null != icon)
            {
                CharIcon.mainTexture = icon;
            }
            else
            {
                // On a cache miss the file name is the head id plus ".jpg" (charHead 12 requests
                // "12.jpg"), with _OnHttpDownloadComplete as the callback.
                TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(serverid, TSingleton<UserData>.GetInstance().charHead + ".jpg", _OnHttpDownloadComplete);
            }
        }
    }

    void Awake()
    {
        XDataPlayerRankItem1 data = this.GetComponent<XDataPlayerRankItem1>();

        if (data != null)
        {
            this.enabled = data.enabled;

            MedalTexture = data.MedalTexture;
            StarTextures = data.StarTextures;
            CharIcon = data.CharIcon;
            Num = data.Num;
            RankName = data.RankName;
        }

        _Init();
    }

    void _Init()
    {

    }
	#endregion
}
