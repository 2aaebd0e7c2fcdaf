namespace selneRo.DataManager.WeaponData
{
    /// <summary>
    /// UI string ids of the weapon attribute tier names, grey to orange.
    /// </summary>
    public static class EStringTable
    {
        public const int E_Hero_Weapon_ATTR_TYPE_0 = 3300;
        public const int E_Hero_Weapon_ATTR_TYPE_1 = 3301;
        public const int E_Hero_Weapon_ATTR_TYPE_2 = 3302;
        public const int E_Hero_Weapon_ATTR_TYPE_3 = 3303;
        public const int E_Hero_Weapon_ATTR_TYPE_4 = 3304;
        public const int E_Hero_Weapon_ATTR_TYPE_5 = 3305;
    }
}
