/*
 * Keeps the selected hero weapon ID in static state and raises a UI event on each selection; Clear
 * resets it without raising one.
 */
namespace selneRo.Project.UIScript
{
public class HeroWeaponSelection
{
	/// <summary>
	/// The value -1 means no weapon is selected, both at start and after Clear.
	/// </summary>
	static int curSelectWeaponID = -1;
	public static int CurSelectWeaponID { get { return curSelectWeaponID; } }

	public static void SelectItem(int weaponId)
	{
		curSelectWeaponID = weaponId;
		UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.SelectHero_SelectWeapon, curSelectWeaponID);
	}

	public static void Clear()
	{
		curSelectWeaponID = -1;
	}
}
}
