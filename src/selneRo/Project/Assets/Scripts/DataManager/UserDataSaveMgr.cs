/*
 * Stores each hero's chosen weapon skin and chosen weapon in Unity PlayerPrefs. The keys are built
 * from the current character id, the hero id and a suffix, S for skin and W for weapon, so
 * separate characters on one device keep separate choices.
 */
using System;
using System.Collections.Generic;using UnityEngine;using xGameUtility;
namespace selneRo.Project.Assets.Scripts.DataManager
{
    public class UserDataSaveMgr : TSingleton<UserDataSaveMgr>, System.IDisposable
    {
        #region construct and destruct

        public UserDataSaveMgr()
        {
        }

        public new void Dispose()
        {
        }

        #endregion
#region weapon

        /// <summary>
        /// 保存特定英雄选择的武器换肤
        /// </summary>
        /// <param name="heroId">英雄ID</param>
        /// <param name="skinId">肤色ID</param>
        public void SaveHeroSelectSkin(int heroId, int skinId)
        {
            // Example: character 7 with hero 3 gives the key 7_3_S.
            PlayerPrefs.SetInt(String.Empty + UserData.GetInstance().charId + "_" + heroId + "_S", skinId);
        }

        /// <summary>
        /// 加载指定英雄选择的武器换肤
        /// </summary>
        /// <param name="heroId">英雄ID</param>
        /// <returns>武器换肤ID</returns>
        public int GetHeroSelectSkin(int heroId)
        {
            // PlayerPrefs.GetInt returns 0 when the key was never saved, so 0 means no stored
            // choice; the same holds for GetHeroSelectWeapon.
            return PlayerPrefs.GetInt(String.Empty + UserData.GetInstance().charId + "_" + heroId + "_S");
        }

        public void SaveHeroSelectWeapon(int heroId, int weaponId)
        {
            PlayerPrefs.SetInt(String.Empty + UserData.GetInstance().charId + "_" + heroId + "_W", weaponId);
        }

        public int GetHeroSelectWeapon(int heroId)
        {
            return PlayerPrefs.GetInt(String.Empty + UserData.GetInstance().charId + "_" + heroId + "_W");
        }
        #endregion
    }
}
