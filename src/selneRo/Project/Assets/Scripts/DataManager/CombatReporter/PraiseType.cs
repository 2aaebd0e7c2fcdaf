/*
 * Praise kinds: None is 0, the default, and MVP is 1.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.CombatReporter
{
    public enum PraiseType
    {
        None,
        MVP     // 名片点赞的MVP类型
    }
}
