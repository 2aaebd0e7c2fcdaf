#if TOOL_BUILD
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
	// 装备道具
	public enum EQUIP_OPP_TYPE
	{
		EQUIP		= 1,	// 装备
		UNEQUIP		= 2,	// 卸载
	};
}
#endif
