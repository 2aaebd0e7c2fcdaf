/*
 * Bit flags: Friend is 1 and Union is 2, so both together make 3.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
    public enum RelationCodeMask
    {
        Friend = 1,
        Union = 1 << 1
    }
}
