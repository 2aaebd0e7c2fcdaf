/*
 * Fills a battle-end reward dialog with base coins, doubled coins, extra first-win and promise
 * coin bonuses, and a fixed set of item slots. Awake copies label references from an
 * XDataBattleEndRewardType component and builds one BattleEndRewardItem per configured slot. It
 * then finds the remaining labels by child path and wires the buy button. Callers then use
 * UpdateRewardInfo, which stores the reward flags and writes the coin texts. It also hands each
 * slot its item data from _GetRewardsData, padded so that every slot receives an entry.
 */
using UnityEngine;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.UILogic;
using xGameEngine.Audio;
using System.Collections.Generic;


public class BattleEndRewardType : MonoBehaviour
{
    #region 变量
    private UILabel GoldCoin;   //一倍铜钱
    private UILabel DoubleGoldCoin;         //双倍获得铜钱
    private BattleEndRewardItem[] Rewards;//物品列表

    /// <summary>
    /// Set by _Init, so Awake does the component lookup only once.
    /// </summary>
    private bool bInit;
    /// <summary>
    /// Slot count taken from the XData Rewards array. It stays 0 when no XData component exists,
    /// which leaves the item list empty.
    /// </summary>
    private int iRewardItemCount;//配置的奖品个数
    private UILabel lbDoubleCoin;   //双倍铜钱
    private UILabel lbFirstWinCoin;     //获得额外收益
    private UILabel lbWinDesc;      //额外收益说明
    #endregion
    #region 函数
    #region get/set
    public bool IsCanGetReward
    {
        get;
        private set;
    }
    public bool IsHaveDouble
    {
        get;
        private set;
    }
    public bool IsFirstWin
    {
        get;
        private set;
    }

	#endregion
	private void Awake()
	{

        XDataBattleEndRewardType db = GetComponent<XDataBattleEndRewardType>();
		if( db != null )
		{
			this.enabled = db.enabled;

            GoldCoin = db.GoldCoin;
            DoubleGoldCoin = db.DoubleGoldCoin;
            iRewardItemCount = db.Rewards.Length;
            Rewards = new BattleEndRewardItem[iRewardItemCount];
            for (int i = 0; i < iRewardItemCount; i++)
            {
                // Reuses an existing BattleEndRewardItem on the slot's object or adds one, so
                // every configured slot ends up with a component.
                Rewards[i] = db.Rewards[i].gameObject.GetComponent<BattleEndRewardItem>();
                if (Rewards[i] == null)
                {
                    Rewards[i] = db.Rewards[i].gameObject.AddComponent<BattleEndRewardItem>();
                }
            }
		}
        if (!bInit)
        {
            _Init();
        }
	}

    /// <summary>
    /// 初始化
    /// </summary>
    void _Init()
    {
        _InitComponent();

        bInit = true;
    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    void _InitComponent()
    {
        Transform ts = this.transform;
       
        Transform tTemp;
        lbDoubleCoin = ts.Find("RewardGold/Num2").GetComponent<UILabel>(); 
        lbFirstWinCoin = ts.Find("RewardGold/Num3").GetComponent<UILabel>();
        lbWinDesc = ts.Find("RewardGold/Label").GetComponent<UILabel>();
        // This runs from Awake, before UpdateRewardInfo has set IsCanGetReward, so the buy button
        // gets its handler unless the flag was already set true.
        if (!IsCanGetReward)
        {
            tTemp = ts.Find("Button_Buy");
            GameObject btnGo = tTemp.gameObject;
            if (btnGo != null)
            {
                UIEventListener.Get(btnGo).onClick = _OnClickBuy;
            }
        }




    }


    /// <summary>
    /// 更新对话框状态
    /// </summary>
    /// <param name="bCanGet">是否可以领取</param>
    /// <param name="bHaveDouble">翻倍卡是否可用</param>
    /// <param name="firstCoin">额外的首胜铜币</param>
    /// <param name="promiseCoint">约剑额外金币</param>
    /// <param name="goldCoin">基础铜币</param>
    /// <param name="rewards">物品</param>
    public void UpdateRewardInfo(bool bCanGet, bool bHaveDouble, int firstCoin, int promiseCoint, int goldCoin, Dictionary<int, int> rewards)
    {
        IsCanGetReward = bCanGet;
        IsHaveDouble = bHaveDouble;
        // Extra income counts as present when either bonus is positive; for example, firstCoin 0
        // and promiseCoint 20 sets IsFirstWin.
        IsFirstWin = (firstCoin <=0 && promiseCoint <= 0 )? false : true;
        string des;
        if (IsFirstWin)
        {
            // UILabel is a Unity object, so this implicit bool test also fails for a destroyed
            // label, not only for null.
            if (GoldCoin)
            {
                GoldCoin.text = string.Format("+{0}", goldCoin);
            }

            if (lbDoubleCoin != null)
            {
                lbDoubleCoin.text = string.Format("+{0}", goldCoin * 2);
            }

            if (lbFirstWinCoin)
            {
                // Only one zero operand is handled per branch; when goldCoin, firstCoin and
                // promiseCoint are all non-zero, all three amounts are shown.
                if (goldCoin == 0)
                {
                    lbFirstWinCoin.text = string.Format("{0}+{1}", firstCoin, promiseCoint);
                }
                else if (firstCoin == 0)
                {
                    // Example with goldCoin 100, firstCoin 0 and promiseCoint 30: shows 200+30
                    // when IsHaveDouble is set, otherwise 100+30.
                    lbFirstWinCoin.text = string.Format("{0}+{1}", IsHaveDouble ? goldCoin * 2 : goldCoin, promiseCoint);
                }
                else if (promiseCoint == 0)
                {
                    lbFirstWinCoin.text = string.Format("{0}+{1}", IsHaveDouble ? goldCoin * 2 : goldCoin, firstCoin);
                }
                else
                {
                    lbFirstWinCoin.text = string.Format("{0}+{1}+{2}", IsHaveDouble ? goldCoin * 2 : goldCoin, firstCoin, promiseCoint);
                }
            }

            // Unlike lbFirstWinCoin, this label always doubles goldCoin whatever IsHaveDouble
            // says; for example, 100, 50 and 0 give 200+50.
            if (DoubleGoldCoin)
            {
                if (goldCoin == 0)
                {
                    DoubleGoldCoin.text = string.Format("{0}+{1}", firstCoin, promiseCoint);
                }
                else if (firstCoin == 0)
                {
                    DoubleGoldCoin.text = string.Format("{0}+{1}", (goldCoin * 2), promiseCoint);
                }
                else if (promiseCoint == 0)
                {
                    DoubleGoldCoin.text = string.Format("{0}+{1}", (goldCoin * 2), firstCoin);
                }
                else
                {
                    DoubleGoldCoin.text = string.Format("{0}+{1}+{2}", (goldCoin * 2), firstCoin, promiseCoint);
                }
            }
            if (lbWinDesc != null)
            {
                des = string.Empty;
                // Joins the two UI strings with + when both bonuses are positive; otherwise it
                // shows the one whose bonus is positive.
                if (firstCoin > 0 && promiseCoint > 0)
                {
                    des = UIStringHelper.GetUIStringInfo(3101) + "+" + UIStringHelper.GetUIStringInfo(3102);
                }
                else if (firstCoin > 0 && promiseCoint <= 0)
                {
                    des = UIStringHelper.GetUIStringInfo(3101);
                }
                else if (firstCoin <= 0 && promiseCoint > 0)
                {
                    des = UIStringHelper.GetUIStringInfo(3102);
                }
                lbWinDesc.text = des;
            }
        }
        else
        {
            if (GoldCoin)
            {
                GoldCoin.text = string.Format("+{0}", goldCoin);
            }

            if (lbDoubleCoin != null)
            {
                lbDoubleCoin.text = string.Format("+{0}", goldCoin * 2);
            }

            if (lbFirstWinCoin)
            {
                // With no bonus, the extra-income label is blanked and the doubled label shows
                // only twice goldCoin, e.g. +200 for 100.
                lbFirstWinCoin.text = string.Empty;
            }

            if (DoubleGoldCoin)
            {
                DoubleGoldCoin.text = string.Format("+{0}", (goldCoin * 2));
            }
        }
        List<BattleEndRewardItemData> rewardData = _GetRewardsData(rewards);
        // _GetRewardsData returns exactly iRewardItemCount entries, so i stays within Rewards.
        for (int i = 0; i < rewardData.Count; i++)
        {
            Rewards[i].UpdateItemInfo(rewardData[i], IsHaveDouble);
        }

        
    }

    /// <summary>
    /// Converts the reward map into one entry per slot, taking pairs in the Dictionary's
    /// enumeration order. index counts every pair, including those past the slot count, which are
    /// dropped. Example with 4 slots: 2 rewards give 2 real entries plus 2 padding entries. 6
    /// rewards give the first 4 and no padding, since 4-6 is negative.
    /// </summary>
    List<BattleEndRewardItemData> _GetRewardsData(Dictionary<int, int> rewards)
    {
        int index = 0;
        List<BattleEndRewardItemData> returnList = new List<BattleEndRewardItemData>();
        if (rewards != null)
        {


            foreach (KeyValuePair<int, int> reward in rewards)
            {
                index++;
                BattleEndRewardItemData itemData = new BattleEndRewardItemData();

                if (index <= iRewardItemCount)
                {
                    itemData.ItemID = reward.Key;
                    itemData.ItemCount = reward.Value;
                    returnList.Add(itemData);
                }
            }
        }

        //补充entry
        for (int i = 0; i < (iRewardItemCount - index); i++)
        {
            // Padding entries carry ItemID 0 and ItemCount 0; a null map makes every slot a
            // padding entry.
            BattleEndRewardItemData itemData = new BattleEndRewardItemData();
            itemData.ItemID = 0;
            itemData.ItemCount = 0;
            returnList.Add(itemData);

        }

        return returnList;
    }



    /// <summary>
    /// 改变灰度
    /// </summary>
    /// <param name="bGray"></param>
    void _SetGray(bool bGray)
    {
        // Grays or restores every widget under this object through the shared UITools helper.
        selneRo.Project.Helper.UITools.Instance.SetAllGray(this.transform, bGray);
    }


    /// <summary>
    /// 点击购买，展示购买体力界面
    /// </summary>
    /// <param name="go"></param>
    void _OnClickBuy(GameObject go)
    {
        // Opens the power-purchase panel through the UI manager; the clicked object is not used.
        PlayerUIManager.UIManager.Instance.GetPanel<BuyPowerPanel>(UIDefine.BuyPowerPrefab).Show();

    }



    #endregion
}
