namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Static selection of the weapon shown in the store's hero view; -1 means nothing selected.
    /// </summary>
    public class StoreWeaponSelection
    {
        static int curSelectWeaponID = -1;

        public static void SelectItem(int weaponId)
        {
            curSelectWeaponID = weaponId;
        }
    }
}
