/*
 * Fills an honor panel: a title label, a medal texture and a row of star textures arranged by a
 * UITable. Awake copies references from a sibling XDataHonorInfoManager and gathers the UITexture
 * of each StarsRoot child. UpdateHonorInfo compares the incoming title, icon, rank type and star
 * level with cached values and redraws only what changed. SetHonorInfo redraws the title and medal
 * and hides every star. Any star change starts a coroutine that waits for the end of the frame,
 * then repositions the table and marks every child widget as changed.
 */
using UnityEngine;
using System.Collections;
using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.UIDataManager;
using System.Collections.Generic;
using xGameUtility;

public class HonorInfoManager : MonoBehaviour {

    #region Param

    private UILabel lbHonorTitle;
    private UITexture HonorMedal;
    private Transform StarsRoot;

    /// <summary>
    /// Values from the last update; UpdateHonorInfo compares against them to skip redraws that
    /// would change nothing.
    /// </summary>
    protected string IconID = string.Empty;
    protected int StarLevel = 0;
    protected string Title = string.Empty;

    private PlayerRankTypeDefine mRankType = PlayerRankTypeDefine.Common;

    private UITable mTable;

    private List<UITexture> mListStarTexture = new List<UITexture>();

    #endregion

    #region Init Function

    void Awake()
    {
        var dataObj = GetComponent<XDataHonorInfoManager>();
        if (dataObj != null)
        {
            enabled = dataObj.enabled;
            lbHonorTitle = dataObj.HonorTitle;
            HonorMedal = dataObj.HonorMedal;
            StarsRoot = dataObj.StarsRoot;
        }

        _Init();
    }

    private void _Init()
    {
        _InitComponent();
    }

    private void _InitComponent()
    {
        if (StarsRoot != null)
        {
            mTable = StarsRoot.GetComponent<UITable>();
            mListStarTexture.Clear();
            for (int i = 0; i < StarsRoot.childCount; i++)
            {
                mListStarTexture.Add(StarsRoot.GetChild(i).GetComponent<UITexture>());
            }
        }
    }

    #endregion

    #region Normal Function

    public void UpdateHonorInfo(PlayerHonorData honorData, PlayerRankTypeDefine rankType = PlayerRankTypeDefine.Common)
    {
        if (honorData == null)
        {
            Debug.LogError("The Honor Data is Null");
            return;
        }

        // The rank type chooses between the common and god image sets, so a rank change forces the
        // medal and stars to reload even when the icon id is the same.
        bool rankChanged = mRankType != rankType;
        mRankType = rankType;

        string strTitle = honorData.Title;
        if (Title != strTitle)
        {
            Title = strTitle;
            _SetTitle(strTitle);
        }

        string strIconid = honorData.Icon;
        if (IconID != strIconid || rankChanged)
        {
            IconID = strIconid;
            _SetHonorMedalAndStars(strIconid);
        }

        // The star level cycles from 1 to 3 as the honor level rises: HonorLevel 0 gives 1, 4
        // gives 2, 5 gives 3, and 6 gives 1 again.
        int starlevel = (honorData.HonorLevel % 3) + 1;
        if (StarLevel != starlevel)
        {
            StarLevel = starlevel;
            _SetStarsInfo(starlevel);
        }
    }

    public void SetHonorInfo(string strTitle, int iZoneLevel, string strIcon)
    {
        _SetTitle(strTitle);
        _SetHonorMedalAndStars(strIcon);
        // Zero hides every star, and iZoneLevel is not read. The cached Title, IconID and
        // StarLevel are not updated here.
        _SetStarsInfo(0);
    }

    private void _SetTitle(string title)
    {
        if (lbHonorTitle != null)
        {
            lbHonorTitle.text = title;
        }
    }

    private void _DealHonorTitle(string title)
    {
        int length = title.Length;
        if (length > 0)
        {
            string lastChar = title.Substring(length - 1, 1);
            // When the last character sorts between 0 and 9, it is parsed as the star level; e.g.
            // a title ending in 2 sets StarLevel to 2, and one ending in a letter sets 0. An empty
            // title leaves StarLevel unchanged.
            if (lastChar.CompareTo("0") >= 0 && lastChar.CompareTo("9") <= 0)
            {
                StarLevel = int.Parse(lastChar);
            }
            else
            {
                StarLevel = 0;
            }
        }
    }

    private void _SetHonorMedalAndStars(string strIconId)
    {
        string strMedalImgName = string.Empty;
        string strStarImgName = string.Empty;

        int iIconID = 0;
        if (int.TryParse(strIconId, out iIconID))
        {
            HonorImageData data = null;
            if (TSingleton<HonorDataImageManager>.GetInstance().GetImageDateByID(iIconID, ref data))
            {
                strMedalImgName = data.MedalImageName;
                strStarImgName = data.StarImageName;

                // Rank types other than Common and God load nothing and leave the previous images
                // in place.
                if (mRankType == PlayerRankTypeDefine.Common)
                {
                    if (HonorMedal != null)
                    {
                        HonorMedal.mainTexture = HonorImageManager.Instance.GetHonorMedelTexture(strMedalImgName);
                        HonorMedal.MarkAsChanged();
                    }

                    for (int i = 0; i < mListStarTexture.Count; i++)
                    {
                        mListStarTexture[i].mainTexture = HonorImageManager.Instance.GetHonorStarTexture(strStarImgName);
                        mListStarTexture[i].MarkAsChanged();
                    }
                }
                else if (mRankType == PlayerRankTypeDefine.God)
                {
                    if (HonorMedal != null)
                    {
                        HonorMedal.mainTexture = HonorImageManager.Instance.GetGodMedelTexture(strMedalImgName);
                        HonorMedal.MarkAsChanged();
                    }

                    for (int i = 0; i < mListStarTexture.Count; i++)
                    {
                        mListStarTexture[i].mainTexture = HonorImageManager.Instance.GetGodStarTexture(strStarImgName);
                        mListStarTexture[i].MarkAsChanged();
                    }
                }
            }
        }
    }

    private void _SetStarsInfo(int level)
    {
        // A level above the number of stars returns before visibility or layout is touched.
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

        // Coroutines can only start on an active object; stopping by name first cancels a pending
        // relayout, so at most one waits at a time.
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("_UpdateStarsShow");
            StartCoroutine("_UpdateStarsShow");
        }
    }

    IEnumerator _UpdateStarsShow()
    {
        // 推迟至少一帧
        yield return new WaitForEndOfFrame();

        if (mTable != null)
        {
            mTable.repositionNow = true;
        }

        FreshUI();
    }

    void FreshUI()
    {
        // Only active child widgets are found, because the call uses the default that skips
        // inactive objects.
        UIWidget[] widgets = this.transform.GetComponentsInChildren<UIWidget>();
        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            widgets[i].MarkAsChanged();
        }
    }

    #endregion
}
