namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control). None of
    /// these names has such a flag, so their ids are below that range and reading them fails.
    /// </summary>
    public enum AttriSumIndex
    {
        StopBuyShopItem = 1,
        IgnoreCheckCanUseEquip,
    }
}
