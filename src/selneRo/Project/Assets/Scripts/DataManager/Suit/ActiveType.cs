/*
 * Values run 0 to 2, and the default 0 is ActiveNothing.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Suit
{
    public enum ActiveType
    {
        ActiveNothing, //激活空
        ActiveSkill, //激活技能
        ActiveAttribute, //激活属性
    }
}
