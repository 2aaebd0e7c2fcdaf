/*
 * Change kinds: add 1, update 2, delete 3; 0 matches none.
 */
namespace selneRo.Project.Assets.Scripts.DataManager
{
    internal enum ServerUpDataType
    {
        add = 1,
        update = 2,
        delete = 3
    }
}
