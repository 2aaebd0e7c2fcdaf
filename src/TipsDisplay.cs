/*
 * Shows one tip text in a label each time the object is enabled. On enable it reads the current
 * map mode and team mode from the combat data and turns them into a tip type through the Lua UI
 * manager. A positive type picks randomly from that type's tip list. Any other value picks from
 * the whole tip table. The label comes from a sibling XDataTipsDisplay component in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using selneRo.DataManager.Tips;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.UILogic;

using xGameUtility;

public class TipsDisplay : MonoBehaviour
{
    private UILabel lbContent;
    private const int FILTER_COUNT = 3;

    private List<TipsData> TipsList;
    private int CurrentTypeID;

    int[] FilterArray = new int[FILTER_COUNT];
    int FilterIndex = -1;

    void Awake()
    {
        XDataTipsDisplay uiParams = GetComponent<XDataTipsDisplay>();

        if (uiParams != null)
        {
            // Copies the enabled flag from the data component; if it is false here, OnEnable does
            // not run until something enables this component.
            this.enabled = uiParams.enabled;
            this.lbContent = uiParams.lbContent;
        }

        Init();
    }

    void OnEnable()
    {
        // Type and list are read again on every enable, so each activation follows the combat mode
        // current at that moment.
        CurrentTypeID = GetTipsTypeID();
        TipsList = TSingleton<TipsDataManager>.GetInstance().GetTipsListByTypeID(CurrentTypeID);

        ShowTips();
    }

    void Init()
    {
        InitComponent();
    }

    void InitComponent()
    {
        Transform t = transform;
    }

    void ShowTips()
    {
        // A zero or negative type means there is no mode-specific list. A positive type with a
        // null list leaves the label text as it was.
        if (CurrentTypeID > 0)
        {
            if (TipsList != null)
            {
                TipsData data = GetNextTipsData(TipsList);

                if (data != null && lbContent != null)
                {
                    lbContent.text = data.Content;
                }
            }
        }
        else
        {
            TipsData data = GetNextTipsData();

            if (data != null && lbContent != null)
            {
                lbContent.text = data.Content;
            }
        }
    }

    /// <summary>
    /// 获得需要展示的Tips的类型
    /// </summary>
    /// <returns></returns>
    int GetTipsTypeID()
    {
        //先获取当前关卡模式
        int MapModeID = (int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode;
        int TeamModeID = (int)TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode;

        return TSingleton<UILuaManager>.GetInstance().GetTipsType(MapModeID, TeamModeID);
    }

    /// <summary>
    /// 获得tips数据
    /// </summary>
    /// <returns></returns>
    TipsData GetNextTipsData()
    {
        int index = 0;

        int max = TSingleton<TipsDataManager>.GetInstance().TipsLength - 1;

        if (max > 0)
        {
            index = UnityEngine.Random.Range(0, max);
        }
        else if (max == 0)
        {
            index = 0;
        }

        return TSingleton<TipsDataManager>.GetInstance().GetData(index);
    }

    /// <summary>
    /// 通过种类获得对应的Tips数据
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    TipsData GetNextTipsData(List<TipsData> list)
    {
        // A null or empty list logs an error and returns null, which ShowTips treats as nothing to
        // show.
        if (list == null || list.Count <= 0)
        {
            Debug.LogError("The List is Null!");

            return null;
        }

        int index = 0;

        int max = list.Count - 1;

        if (max > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so max + 1 lets every
            // index be picked: Count 3 gives Range(0, 3), that is 0, 1 or 2.
            index = UnityEngine.Random.Range(0, max + 1);
        }
        else if (max == 0)
        {
            index = 0;
        }

        return list[index];
    }

    int GetFilterIndex()
    {
        // Steps round-robin over the three slots: -1 becomes 0, then 1, then 2, then back to 0.
        FilterIndex++;
        FilterIndex %= FILTER_COUNT;

        return FilterArray[FilterIndex];
    }

    /// <summary>
    /// Coroutine that waits the given number of seconds and then shows a new tip; it runs only when
    /// started with StartCoroutine.
    /// </summary>
    IEnumerator CycleShow(float time)
    {
        yield return new WaitForSeconds(time);

        ShowTips();
    }
}
