/*
 * Hero ownership terms numbered 1 to 3, so a default 0 matches none of them.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Char
{
    public enum HeroUseType
    {
        //永久
        Forever = 1,
        //一周免费
        FreeForWeek = 2,
        //限时
        TimeLimit = 3
    }
}
