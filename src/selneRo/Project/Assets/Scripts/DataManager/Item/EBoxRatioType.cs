/*
 * Single-bit flags 1 and 2, so both combined make 3.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Item
{
    public enum EBoxRatioType
    {
        Independence = 1 << 0, //独立
        Mutex = 1 << 1 //互斥
    }
}
