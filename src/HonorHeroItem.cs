/*
 * Shows one hero's head texture on a UITexture and keeps that hero's id and name for callers to
 * read back. Awake copies the icon reference and the enabled flag from a sibling
 * XDataHonorHeroItem component. UpdateHonorHeroItem then looks the hero up and, if found, requests
 * the texture asynchronously before it records the id and name.
 */
using UnityEngine;
using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameUtility;

public class HonorHeroItem : MonoBehaviour {

    #region Param

    public UITexture HeroIcon;

    private int _curHeroId;

    private string _curHeroName = string.Empty;

    #endregion

    #region Interface

    public int CurHeroID
    {
        get { return _curHeroId; }
    }

    public string CurHeroName
    {
        get { return _curHeroName; }
    }

    #endregion

    #region Normal Function

    private void UpdateHonorHeroItem(int heroId)
    {
        xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData heroData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroId);
        if (heroData == null)
            return;

        if (HeroIcon != null)
        {
            selneRo.Project.Assets.Scripts.UIDataManager.HeroPictureManager.Instance.GetHeroHeadTexture2(heroId, (Texture2D tex) =>
            {
                // The texture arrives in a callback, possibly after the icon object is gone, so
                // the reference is checked again here.
                if (HeroIcon != null)
                    HeroIcon.mainTexture = tex;
            });

            HeroIcon.MarkAsChanged();
        }

        _curHeroId = heroId;
        _curHeroName = heroData.Name;
    }

    #endregion

    void Awake()
    {
        var dataObj = GetComponent<XDataHonorHeroItem>();
        if (dataObj != null)
        {
            enabled = dataObj.enabled;
            HeroIcon = dataObj.HeroIcon;
        }
    }
}
