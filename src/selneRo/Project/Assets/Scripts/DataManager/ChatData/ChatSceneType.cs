/*
 * Two chat contexts, Friend and Room, numbered 1 and 2.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.ChatData
{
    public enum ChatSceneType
    {
        Friend = 1,
        Room = 2,
    }
}
