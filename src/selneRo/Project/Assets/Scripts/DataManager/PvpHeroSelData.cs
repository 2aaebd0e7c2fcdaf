/*
 * Tracks the hero (role) each character has picked during PVP selection, keeping one entry per
 * character ID along with its previous pick. AddHeroInfo inserts or updates an entry, and the
 * other methods look entries up by character or by current role. ClearData empties the list for
 * reuse, while Dispose also drops the list.
 */
using System;
using System.Collections.Generic;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    public class PvpHeroSelData : xGameUtility.TSingleton<PvpHeroSelData>,IDisposable
    {
        /// <summary>
        /// oldRoleId is -1 until the character picks a second time.
        /// </summary>
        public class HeroSelInfo
        {
            public int charId;
            public int newRoleId;
            public int oldRoleId;
        }

        /// <summary>
        /// 自己已选择的英雄
        /// </summary>
        public int mySelRoleId = 0;

        private List<HeroSelInfo> m_ListHeroSelInfo = new List<HeroSelInfo>();

        #region IDisposable Member

        public void Dispose()
        {
            m_ListHeroSelInfo.Clear();
            // Once the list is set to null, every other method here would throw until a new
            // instance replaces it.
            m_ListHeroSelInfo = null;
        }

        #endregion

        public void AddHeroInfo(int charId, int roleId)
        {
            // The lookup is by character ID, so each character keeps at most one entry.
            HeroSelInfo temp = m_ListHeroSelInfo.Find(
                delegate(HeroSelInfo heroSelInfo)
                {
                    return heroSelInfo.charId == charId;
                });

            if (temp != null)
            {
                // The current pick moves to old, so picking 5 and then 7 leaves new 7 and old 5.
                temp.oldRoleId = temp.newRoleId;
                temp.newRoleId = roleId;
            }
            else
            {
                temp = new HeroSelInfo();

                temp.charId = charId;
                temp.newRoleId = roleId;
                temp.oldRoleId = -1;

                m_ListHeroSelInfo.Add(temp);
            }
        }

        /// <summary>
        /// Returns null when the character has not picked.
        /// </summary>
        public HeroSelInfo GetHeroSelRoleInfo(int charId)
        {
            return m_ListHeroSelInfo.Find(
                delegate(HeroSelInfo heroSelInfo)
                {
                    return heroSelInfo.charId == charId;
                });
        }

        /// <summary>
        /// Checks every entry's current pick. Previous picks in oldRoleId are not considered.
        /// </summary>
        public bool IsSelByPartner(int RoleId)
        {
            HeroSelInfo temp = m_ListHeroSelInfo.Find(
                delegate(HeroSelInfo heroSellInfo)
                {
                    return heroSellInfo.newRoleId == RoleId;
                });

            if (temp == null)
            {
                return false;
            }

            return true;
        }

        public void ClearData()
        {
            // Unlike Dispose, this keeps the list usable for the next selection round.
            m_ListHeroSelInfo.Clear();
        }
    }


}
