/*
 * Keeps the set of weapon ids the player owns, filled from server notifications: the init message
 * replaces the whole set, the add message merges into it, and _AddWeapon keeps each id at most
 * once.
 */
using System.Collections.Generic;

namespace selneRo.DataManager.UserWeapon
{
    public class UserWeaponData
    {
        private List<int> mAllOwnedWeapons = new List<int>();

        public UserWeaponData()
        {

        }

        public int CurCombatSelectWeaponID { get; set; }

        /// <summary>
        /// Returns a new array, so callers cannot change the owned set through it.
        /// </summary>
        public int[] GetAllWeaponList()
        {
            return mAllOwnedWeapons.ToArray();
        }
        public bool HasOwnWeapon(int id)
        {
            if(mAllOwnedWeapons.IndexOf(id) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null list leaves the current set untouched rather than clearing it.
        /// </summary>
        internal void OnServerNotifyInitWeaponList(List<int> list)
        {
            if(list == null)
            {
                return;
            }
            mAllOwnedWeapons.Clear();
            for(int i = 0; i < list.Count; i++)
            {
                this._AddWeapon(list[i]);
            }

        }

        internal void OnServerNotifyAddWeapon(List<int> list)
        {
            if(list == null)
            {
                return;
            }
            for(int i = 0; i < list.Count; i++)
            {
                this._AddWeapon(list[i]);
            }
        }

        void _AddWeapon(int weaponID)
        {
            if(false == mAllOwnedWeapons.Contains(weaponID))
            {
                mAllOwnedWeapons.Add(weaponID);
            }
        }
    }
}
