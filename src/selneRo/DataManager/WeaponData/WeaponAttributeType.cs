using selneRo.RemoteScript;

#if TOOL_BUILD
namespace selneRo.DataManager.WeaponData
{
    /// <summary>
    /// 武器附加属性类型1-6=灰白绿蓝紫橙
    /// </summary>
    public enum WeaponAttributeType
    {
        Gray = 1,
        White = 2,
        Green = 3,
        Blue = 4,
        Purple = 5,
        Orange = 6
    }
}
#endif
