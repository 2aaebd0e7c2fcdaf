/*
 * Queues resource paths on an AbResLoadTask so that a hero, a team leader, their weapons, their
 * summons and shared scene resources are loaded before use. Character models and group entries are
 * first resolved through LodResManager for the current QualityModel, while weapon model paths are
 * queued as stored. Skin resources come from PrecacheManager groups keyed by the skin id written
 * as a decimal string, so skin 1001 reads the group named "1001". The hero and team methods all
 * route through preLoadSummon and preloadHeroWeapon, so changing those two affects every caller.
 */
namespace selneRo.GameLogic.Others.Precache
{
    using AbMgr;
    using System.Collections.Generic;
    using selneRo.DataManager.WeaponData;
    using selneRo.GameLogic.ConcreteCharactor.CharactorFactory;
    using selneRo.DataManager.HeroSkins;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using xGameEngine.FX;
    using xGameUtility;

    /// <summary>
    /// Holds only static methods and no state; each call adds to the given task and relies on the
    /// singleton managers already being available.
    /// </summary>
    public class PrecacheHelper
    {
        /// <summary>
        /// Weapon id 0 means no weapon. Each non-empty model path is queued as given, without LOD
        /// resolution.
        /// </summary>
        public static void preloadHeroWeapon(AbResLoadTask pLoadTask, int weaponId)
        {
            if (weaponId != 0)
            {
                WeaponData dataByID = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(weaponId);
                if (dataByID != null)
                {
                    // Model1 and Model2 are checked separately, so a weapon with only the second
                    // model still queues it.
                    if (dataByID.Model1 != string.Empty)
                    {
                        pLoadTask.SetPreLoadData(dataByID.Model1);
                    }
                    if (dataByID.Model2 != string.Empty)
                    {
                        pLoadTask.SetPreLoadData(dataByID.Model2);
                    }
                }
            }
        }

        /// <summary>
        /// Role 419 also preloads role 41901 as its summon.
        /// </summary>
        public static void preLoadSummon(AbResLoadTask pLoadTask, int iRoleID)
        {
            if (iRoleID == 419)
            {
                // This goes through the role-id overload, which calls preLoadSummon again with
                // 41901; since that is not 419, the chain stops after one level.
                setPreLoadDataHero(pLoadTask, 41901);
            }
        }

        /// <summary>
        /// Preloads the common group plus the group named common plus the current map mode number.
        /// For example, mode 3 gives COMMON_RES_GROUP_NAME followed by "3".
        /// </summary>
        public static void setPreLoadDataCommon(AbResLoadTask pLoadTask)
        {
            List<string> list;
            // The returned list is the one stored in PrecacheManager, which is why it is copied
            // below before anything is appended.
            TSingleton<PrecacheManager>.GetInstance().getPrecacheResList(GlobalDefine.COMMON_RES_GROUP_NAME, out list);
            if (list != null)
            {
                // Copied so AddRange does not grow the list stored in PrecacheManager.
                list = new List<string>(list);
                // MapMode is cast to int, so the key uses its numeric value, not the enum name.
                string key = GlobalDefine.COMMON_RES_GROUP_NAME + ((int) TSingleton<CombatDataRemoteManager>.GetInstance().MapMode);
                List<string> modeResList = null;
                TSingleton<PrecacheManager>.GetInstance().getPrecacheResList(key, out modeResList);
                if (modeResList != null)
                {
                    list.AddRange(modeResList);
                }
                else
                {
                    // A missing mode group is only logged; the common entries are still queued.
                    DevDebug.LogError("setPreLoadDataCommonMap: no listPreCacheMap key:" + key);
                }
                for (int i = 0; i < list.Count; i++)
                {
                    string lodPath = TSingleton<LodResManager>.GetInstance().GetLodPath(list[i], TSingleton<QualityManager>.GetInstance().QualityModel);
                    pLoadTask.SetPreLoadData(lodPath);
                }
            }
            else
            {
                DevDebug.LogError("setPreLoadDataCommon: no listPreCache");
            }
        }

        /// <summary>
        /// Uses level-based weapon and default skin, for a hero with no combat data.
        /// </summary>
        public static void setPreLoadDataHero(AbResLoadTask pLoadTask, int iRoleID)
        {
            // The summon is queued before the model check, so it is loaded even when this role has
            // no model.
            preLoadSummon(pLoadTask, iRoleID);
            // Passes -1 as the team id, unlike the overload that takes a create info carrying a
            // real team id.
            string charModel = AbastructCharactorCreator.GetCharModel(iRoleID, -1);
            // An empty model path ends the method here, so no weapon or skin resources are queued
            // for such a role.
            if (charModel != string.Empty)
            {
                string lodPath = TSingleton<LodResManager>.GetInstance().GetLodPath(charModel, TSingleton<QualityManager>.GetInstance().QualityModel);
                pLoadTask.SetPreLoadData(lodPath);
                int heroLevelWeaponID = WeaponHelper.GetHeroLevelWeaponID(iRoleID);
                preloadHeroWeapon(pLoadTask, heroLevelWeaponID);
                List<string> list = null;
                int heroDefaultSkinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(iRoleID);
                TSingleton<PrecacheManager>.GetInstance().getPrecacheResList(heroDefaultSkinID.ToString(), out list);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        lodPath = TSingleton<LodResManager>.GetInstance().GetLodPath(list[i], TSingleton<QualityManager>.GetInstance().QualityModel);
                        pLoadTask.SetPreLoadData(lodPath);
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the weapon and skin from the team's combat data and falls back to the
        /// level-based weapon when that data is absent.
        /// </summary>
        public static void setPreLoadDataHero(AbResLoadTask pLoadTask, CharactorHelper.CharactorCreateInfo info)
        {
            // Unlike the role-id overload, an empty model here skips only the model path; the
            // summon, weapon and skin are still considered.
            string charModel = AbastructCharactorCreator.GetCharModel(info.mRoleId, info.mTeamId);
            if (charModel != string.Empty)
            {
                string lodPath = TSingleton<LodResManager>.GetInstance().GetLodPath(charModel, TSingleton<QualityManager>.GetInstance().QualityModel);
                pLoadTask.SetPreLoadData(lodPath);
            }
            preLoadSummon(pLoadTask, info.mRoleId);
            CombatCharInfo comBatCharByHero = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(info.mTeamId, info.mRoleId);
            // Both the combat entry and its combatHero must exist before the stored weapon and
            // skin are used.
            if ((comBatCharByHero != null) && (comBatCharByHero.combatHero != null))
            {
                int useWeaponID = comBatCharByHero.combatHero.useWeaponID;
                preloadHeroWeapon(pLoadTask, useWeaponID);
                List<string> list = null;
                int heroSkin_id = comBatCharByHero.combatHero.heroSkin_id;
                TSingleton<PrecacheManager>.GetInstance().getPrecacheResList(heroSkin_id.ToString(), out list);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        string lodResPath = TSingleton<LodResManager>.GetInstance().GetLodPath(list[i], TSingleton<QualityManager>.GetInstance().QualityModel);
                        pLoadTask.SetPreLoadData(lodResPath);
                    }
                }
            }
            else
            {
                // The fallback queues the level-based weapon only; no skin group is loaded in this
                // branch.
                int heroLevelWeaponID = WeaponHelper.GetHeroLevelWeaponID(info.mRoleId);
                preloadHeroWeapon(pLoadTask, heroLevelWeaponID);
            }
        }

        /// <summary>
        /// Only the first character of the team is preloaded.
        /// </summary>
        public static void setPreLoadDataTeam(AbResLoadTask pLoadTask, CombatTeamInfo info)
        {
            int teamid = info.teamid;
            // An empty team list or a leader with no combatHero queues nothing at all, not even
            // the summon.
            if ((info.teamCharList.Count > 0) && (info.teamCharList[0].combatHero != null))
            {
                int hero_id = info.teamCharList[0].combatHero.hero_id;
                preLoadSummon(pLoadTask, hero_id);
                string charModel = AbastructCharactorCreator.GetCharModel(hero_id, teamid);
                // An empty model skips only the model path; the leader's weapon and skin resources
                // are still queued.
                if (charModel.Length > 0)
                {
                    string lodPath = TSingleton<LodResManager>.GetInstance().GetLodPath(charModel, TSingleton<QualityManager>.GetInstance().QualityModel);
                    pLoadTask.SetPreLoadData(lodPath);
                }
                int useWeaponID = info.teamCharList[0].combatHero.useWeaponID;
                preloadHeroWeapon(pLoadTask, useWeaponID);
                List<string> list = null;
                int heroSkin_id = info.teamCharList[0].combatHero.heroSkin_id;
                TSingleton<PrecacheManager>.GetInstance().getPrecacheResList(heroSkin_id.ToString(), out list);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        string lodResPath = TSingleton<LodResManager>.GetInstance().GetLodPath(list[i], TSingleton<QualityManager>.GetInstance().QualityModel);
                        pLoadTask.SetPreLoadData(lodResPath);
                    }
                }
            }
        }
    }
}
