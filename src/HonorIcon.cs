/*
 * Draws an honor medal and a row of star textures placed under a star root. Awake pulls references
 * from a sibling XDataHonorIcon component, then collects the UITexture of each child of
 * HonorStarRoot once. SetHonorIcon stores the icon id and then sets ZoneLevel, which loads the
 * medal and star images for that id. It then sets Level, which shows that many stars and asks the
 * UICenterShow on the star root to reposition. The order matters because ZoneLevel reads IconID,
 * so the id has to be stored first.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;
using selneRo.DataManager.HonorData;

public class HonorIcon : MonoBehaviour {

    public UITexture HonorMedalTexture;
    public Transform HonorStarRoot;

    private UICenterShow _CenterShow;

    private bool _bInit;

    #region Default Param

    private int iLevel = -1;
    private int iZoneLevel = -1;
    private string IconID = string.Empty;

    private List<UITexture> mListStarTexture = new List<UITexture>();

    #endregion

    #region Property

    public int Level
    {
        set
        {
            // Only a changed level redraws the stars; iLevel starts at -1, so the first call with
            // any other level applies.
            if (iLevel != value)
            {
                iLevel = value;
                _ShowHonorLevel(value);

                _UpdateShow();
            }
        }
    }

    public int ZoneLevel
    {
        set
        {
            iZoneLevel = value;
            _ShowHonorZoneLevel(IconID);
        }
    }

    #endregion

    #region Normal Function

    /// <summary>
    /// 设置等级、区域等级和图片ID
    /// </summary>
    public void SetHonorIcon(int level, int zoneLevel, string strIconId)
    {
        IconID = strIconId;
        ZoneLevel = zoneLevel;
        Level = level;
    }

    private void _ShowHonorZoneLevel(string strIconId)
    {
        string strMedalImgName = string.Empty;
        string strStarImgName = string.Empty;

        int iIconID = 0;
        // A non-numeric id, or an id without image data, leaves the medal and stars as they were.
        if (int.TryParse(strIconId, out iIconID))
        {
            HonorImageData data = null;
            if (TSingleton<HonorDataImageManager>.GetInstance().GetImageDateByID(iIconID, ref data))
            {
                strMedalImgName = data.MedalImageName;
                strStarImgName = data.StarImageName;

                if (HonorMedalTexture != null)
                {
                    HonorMedalTexture.mainTexture = HonorImageManager.Instance.GetHonorMedelTexture(strMedalImgName);
                }

                for (int i = 0; i < mListStarTexture.Count; i++)
                {
                    mListStarTexture[i].mainTexture = HonorImageManager.Instance.GetHonorStarTexture(strStarImgName);
                }
            }
        }
    }

    private void _ShowHonorLevel(int level)
    {
        // A level above the star count leaves every star unchanged; e.g. with 3 stars, level 4
        // returns here, while level 2 shows stars 0 and 1 and hides star 2. Zero or a negative
        // level hides all stars.
        if (level > mListStarTexture.Count)
        {
            return;
        }

        for (int i = 0; i < mListStarTexture.Count; i++)
        {
            if (i < level)
            {
                GameObject go = mListStarTexture[i].gameObject;
                if (!go.activeSelf)
                {
                    go.SetActive(true);
                }
            }
            else
            {
                GameObject go = mListStarTexture[i].gameObject;
                if (go.activeSelf)
                {
                    go.SetActive(false);
                }
            }
        }
    }

    private void _UpdateShow()
    {
        if (_CenterShow != null)
        {
            _CenterShow.IsRepositionNow = true;
        }
    }

    #endregion

    #region Init Function

    void Awake()
    {
        var dataObj = GetComponent<XDataHonorIcon>();
        if (dataObj != null)
        {
            enabled = dataObj.enabled;
            HonorMedalTexture = dataObj.HonorMedalTexture;
            HonorStarRoot = dataObj.HonorStarRoot;
        }

        // _bInit keeps the star children from being collected twice, which would duplicate entries
        // in mListStarTexture.
        if (!_bInit)
        {
            _Init();
        }
    }

    private void _Init()
    {
        if (HonorStarRoot != null)
        {
            _CenterShow = HonorStarRoot.GetComponent<UICenterShow>();
            for (int i = 0; i < HonorStarRoot.childCount; i++)
            {
                mListStarTexture.Add(HonorStarRoot.GetChild(i).GetComponent<UITexture>());
            }
        }

        _bInit = true;
    }

    #endregion
}
