namespace selneRo.Project.Assets.Scripts.DataManager.RewardDataDefine
{
    /// <summary>
    /// Values 1 to 5; 0 is not a valid reward type.
    /// </summary>
    public enum RewardType
    {
        REWARD_GOLD = 1,		//游戏金卷
        REWARD_TICKET = 2,		//奇侠点卷
        REWARD_EXP = 3,			//经验
        REWARD_ITEM = 4,		//物品
        REWARD_HERO = 5,		//英雄
    }
    /// <summary>
    /// Values 7 and 8 match PropClassType.Gold and PropClassType.Diamond.
    /// </summary>
    public enum RewardClassType
    {
        GoldCoin = 7,	//游戏金卷
        Diamond = 8,	//奇侠点卷
    }
}
