#if TOOL_BUILD
namespace selneRo.GameLogic.GameHallLogic.Chip
{
    /// <summary>
    /// 碎片类型
    /// </summary>
    public enum ChipType 
    {
        None = 0,
        Hero = 26, //英雄碎片
        Weapon = 28, //武器碎片
        Skin = 27, //皮肤碎片
        TalentStone = 29 //天赋石
    }
}
#endif
