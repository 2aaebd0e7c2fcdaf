/*
 * Static helpers that answer weapon questions for heroes. They combine the character data store,
 * the weapon store catalogue, the player's owned weapons and level-1 combat data.
 * GetWeaponsByHeroID filters a hero's weapon list down to the weapons that may be shown, and the
 * default and in-level weapon IDs are both taken from its first entry. The attribute helpers read
 * combat data for a weapon and for the hero's default weapon, then pack both values into
 * WeaponShowParam so the gain can be shown. Equipping a weapon is sent to the server through
 * NetManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using xGameEngine.DataComponet;

namespace selneRo.DataManager.WeaponData
{
    public class WeaponHelper
    {
        /// <summary>
        /// 获取武器ID列表（所有武器ID，包括特有武器ID）
        /// </summary>
        /// <param name="heroRoleID"></param>
        /// <returns></returns>
        public static int[] GetWeaponsByHeroID(int heroRoleID)
        {
            var heroInfo = DynamicCharactorDataMgr.GetInstance().GetData(heroRoleID);
            
            List<int> weaponIDList = new List<int>();
            weaponIDList.Clear();

            if (heroInfo == null)
            {
                // An unknown hero gives null rather than an empty array, and every caller below
                // checks for null.
                return null;
            }
            for (int i = 0; i < heroInfo.WeaponList.Count; i++)
            {
                var weaponStoreItem = GetWeaponStoreItem(heroInfo.WeaponList[i]);
                if (weaponStoreItem != null)
                {
                    // A store weapon is hidden only when it is off sale (OnSell 0) and its
                    // off-sale description is "0" or empty. Ownership is not checked for store
                    // weapons.
                    if (weaponStoreItem.OnSell == 0 && (weaponStoreItem.OffSellDesc == "0" || string.IsNullOrEmpty(weaponStoreItem.OffSellDesc)))//限时：没有拥有的武器不显示
                    {
                        continue;
                    }
                    else
                    {
                        weaponIDList.Add(heroInfo.WeaponList[i]);
                    }
                }
                else
                {
                    // For weapons not in the store, the first entry of the hero's list is always
                    // kept and later entries are kept only if the player owns them.
                    if (i == 0)//非商店武器都给拿回来
                    {
                        weaponIDList.Add(heroInfo.WeaponList[i]);
                    }
                    else if (UserData.GetInstance().WeaponData.HasOwnWeapon(heroInfo.WeaponList[i]))
                    {
                        weaponIDList.Add(heroInfo.WeaponList[i]);
                    }
                }
            }
            // Example: WeaponList [10, 11, 12], where 10 is not in the store, 11 is an off-sale
            // store item with an empty description, and 12 is not in the store and not owned,
            // gives [10].
            return weaponIDList.ToArray();
        }

        /// <summary>
        /// 请求设置局外英雄武器
        /// </summary>
        /// <param name="weaponID"></param>
        public static void RequestSetHeroWeapon(int weaponID)
        {
            // Sends the PVP_SET_HERO_WEAPON sub-protocol with the weapon ID as its only argument;
            // no reply is handled here.
            NetManager.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SET_HERO_WEAPON, new object[] { weaponID }, 0, 0);
        }



        /// <summary>
        /// 获取武器可使用的英雄列表
        /// </summary>
        /// <returns></returns>
        public static List<int> GetWeaponCanUseHeroList(int weaponID)
        {
            List<int> resultList = new List<int>();
            // The filter keeps every character record whose WeaponList contains the weapon;
            // records with no list are rejected.
            var it = DynamicCharactorDataMgr.GetInstance().GetEnumeratorByFunc(data =>
                {
                    if (data.WeaponList == null)
                    {
                        return false;
                    }
                    return data.WeaponList.Contains(weaponID);
                });
            while (it.MoveNext())
            {
                // Enumerated items that are not DynamicCharactorData are skipped, so the list
                // holds role IDs in enumeration order.
                var data = it.Current as xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;
                if (data == null)
                {
                    continue;
                }
                resultList.Add(data.RoleID);
            }
            return resultList;
        }

        /// <summary>
        /// 获取武器可使用的默认英雄ID
        /// </summary>
        public static int GetWeaponCanUseDefaultHeroID(int weaponId)
        {
            // The default hero is simply the first match in enumeration order, and 0 when no hero
            // can use the weapon.
            List<int> heroIds = GetWeaponCanUseHeroList(weaponId);
            if (heroIds != null && heroIds.Count > 0)
            {
                return heroIds[0];
            }
            return 0;
        }

        /// <summary>
        /// 获取武器可使用的英雄列表
        /// </summary>
        /// <returns></returns>
        public static List<xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData> GetWeaponCanUseHeroDataList(int weaponID)
        {
            List<xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData> resultList = new List<xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData>();
            // Same filter as GetWeaponCanUseHeroList, but the whole records are returned instead
            // of role IDs.
            var it = DynamicCharactorDataMgr.GetInstance().GetEnumeratorByFunc(data =>
            {
                if (data.WeaponList == null)
                {
                    return false;
                }
                return data.WeaponList.Contains(weaponID);
            });
            while (it.MoveNext())
            {
                var data = it.Current as xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;
                if (data != null)
                {
                    resultList.Add(data);
                }
            }
            return resultList;
        }

        /// <summary>
        /// 获得英雄局外皮肤(武器)
        /// </summary>
        public static int GetHeroDefaultWeaponID(int heroRoleID)
        {
            int[] weaponIDs = GetWeaponsByHeroID(heroRoleID);
            // Gives 0 when the hero has one visible weapon or none; the first one counts as the
            // default only when there are two or more. Example: [10] gives 0, while [10, 11] gives
            // 10.
            return weaponIDs == null || weaponIDs.Length <= 1 ? 0 : weaponIDs[0];
        }

        /// <summary>
        /// 获取武器属性的值
        /// </summary>
        /// <param name="attributeId">属性配置ID</param>
        /// <param name="useHeroId">要使用的英雄ID</param>
        /// <param name="attrParm">返回数据</param>
        /// <returns></returns>
        public static bool GetWeaponMainAttr(int attributeId, int useHeroId, ref WeaponShowParam attrParm)
        {
            int useAttributeId = attributeId;
            // attrParm is reset first, so on a false return the caller holds a default-valued
            // struct.
            attrParm = new WeaponShowParam();
            WeaponData data = WeaponeDataManager.GetInstance().GetDataByID(attributeId);
            if (data == null)
            {
                return false;
            }

            int mainAttrId = data.MainAttId;//获取武器主属性ID

            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData combatAttrOne = null;
            // The level-1 combat data is keyed by the same attribute ID; without it there is no
            // value to show.
            if (!ActorLevelDataManager.GetInstance().GetData(useAttributeId, 1, ref combatAttrOne))
            {
                return false;
            }
            if (combatAttrOne == null)
            {
                return false;
            }
            int value;
            combatAttrOne.GetValueByMappingType((xGameData.Charactor.CharactorDataDefine.EACTORDATA)mainAttrId, out value);//获取武器的主属性值

            // defaultWeaponID may be 0. When no combat data is found for it, defaultValue stays 0
            // and the whole weapon value shows as gain.
            int defaultWeaponID = GetHeroDefaultWeaponID(useHeroId);
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData combatAttrTwo = null;
            int defaultValue = 0;
            if (ActorLevelDataManager.GetInstance().GetData(defaultWeaponID, 1, ref combatAttrTwo) && combatAttrTwo != null)
            {
                combatAttrTwo.GetValueByMappingType((xGameData.Charactor.CharactorDataDefine.EACTORDATA)mainAttrId, out defaultValue);//如果未装备武器获取英雄默认武器主属性值
            }

            attrParm.WeaponAttributeId = attributeId;

            // The display name comes from the additive attribute-show config; AttrName stays null
            // when there is no entry.
            var attrShowData = AttributeShowManager.GetInstance().GetData(mainAttrId, AttributeModifierData.MODIFIER_MODIFY_TYPE.ADDITIVE);
            if (attrShowData != null)
            {
                attrParm.AttrName = attrShowData.ChineseName;
            }
            
            attrParm.AttrValue = value;
            attrParm.DefaultWeaponValue = defaultValue;
            // Speed-rate values are divided by 100 with integer division, so 1250 shows as 12 and
            // a default of 1000 as 10.
            if (mainAttrId == (int)xGameData.Charactor.CharactorDataDefine.EACTORDATA.ID_SPEEDRATE)
            {
                attrParm.AttrValue = attrParm.AttrValue / 100;
                attrParm.DefaultWeaponValue = attrParm.DefaultWeaponValue / 100;
            }
            return true;
        }

        /// <summary>
        /// 获取武器的子属性列表
        /// </summary>
        public static List<WeaponShowParam> GetWeaponSubAttrList(int weaponAttributeId, int useHeroId)
        {
            int useAttributeId = weaponAttributeId;
            // mainAttrId stays 0 when there is no WeaponData, so no attribute is excluded from the
            // sub-list in that case.
            int mainAttrId = 0;
            WeaponData data = WeaponeDataManager.GetInstance().GetDataByID(useAttributeId);
            if (data != null)
            {
                mainAttrId = data.MainAttId;//获取武器主属性ID
            }

            List<WeaponShowParam> list = new List<WeaponShowParam>();
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData combatAttrOne = null;
            if (!ActorLevelDataManager.GetInstance().GetData(useAttributeId, 1, ref combatAttrOne))
            {
                // Returns null rather than an empty list when the weapon has no level-1 combat
                // data.
                return null;
            }
            int value;
            int defaultWeaponID = GetHeroDefaultWeaponID(useHeroId);
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData combatAttrTwo = null;
            // The lookup result is not checked; combatAttrTwo stays null on failure and is tested
            // inside the loop.
            ActorLevelDataManager.GetInstance().GetData(defaultWeaponID, 1, ref combatAttrTwo);
            int defaultValue = 0;

            // Walks the attribute enum from ID_NORMALTHIRDATKPERCENTAGE up to, but not including,
            // ID_SPECIALQIUSKILLLEVEL.
            for (int i = (int)xGameData.Charactor.CharactorDataDefine.EACTORDATA.ID_NORMALTHIRDATKPERCENTAGE; 
                i < (int)xGameData.Charactor.CharactorDataDefine.EACTORDATA.ID_SPECIALQIUSKILLLEVEL;
                i++)
            {
                if (i == mainAttrId)
                {
                    continue;
                }
                // Attributes the weapon's combat data cannot map are skipped entirely.
                if (!combatAttrOne.GetValueByMappingType((xGameData.Charactor.CharactorDataDefine.EACTORDATA)i, out value))
                {
                    continue;
                }
                // With no default-weapon data, defaultValue stays 0 for every attribute, so any
                // non-zero value is listed.
                if (combatAttrTwo != null)
                {
                    combatAttrTwo.GetValueByMappingType((xGameData.Charactor.CharactorDataDefine.EACTORDATA)i, out defaultValue);
                }
                // Only attributes that differ from the default weapon are listed. For example, a
                // weapon value of 50 against a default of 50 is dropped.
                if (value == defaultValue)
                {
                    continue;
                }

                WeaponShowParam attrParm = new WeaponShowParam();
                var attrShowData = AttributeShowManager.GetInstance().GetData(i, AttributeModifierData.MODIFIER_MODIFY_TYPE.ADDITIVE);
                if (attrShowData != null)
                {
                    attrParm.AttrName = attrShowData.ChineseName;
                }

                attrParm.AttrValue = value;
                attrParm.DefaultWeaponValue = defaultValue;
                if (i == (int)xGameData.Charactor.CharactorDataDefine.EACTORDATA.ID_SPEEDRATE)
                {
                    attrParm.AttrValue = attrParm.AttrValue / 100;
                    attrParm.DefaultWeaponValue = attrParm.DefaultWeaponValue / 100;
                }
                attrParm.WeaponAttributeId = weaponAttributeId;
                list.Add(attrParm);
            }

            //排序
            list.Sort((x, y) =>
                {
                    return y.AddValue.CompareTo(x.AddValue);
                });
            return list;
        }

        /// <summary>
        /// 获得英雄局内皮肤(武器)
        /// </summary>
        public static int GetHeroLevelWeaponID(int heroRoleID)
        {
            int[] weaponIDs = GetWeaponsByHeroID(heroRoleID);
            // Unlike GetHeroDefaultWeaponID, this returns the first weapon even when it is the
            // only one. It falls back to the hero's own role ID when there is none.
            return weaponIDs == null || weaponIDs.Length <= 0 ? heroRoleID : weaponIDs[0];
        }

        

        /// <summary>
        /// 由武器ID获取武器属性ID
        /// </summary>
        public static int GetWeaponAttributeIdByWeaponID(int weaponID)
        {
            // Without a WeaponData entry, the weapon ID itself is used as the attribute ID.
            int attrId = weaponID;
            WeaponData data = WeaponeDataManager.GetInstance().GetDataByID(weaponID);
            if (data != null)
            {
                attrId = data.AttributeId;
            }
            return attrId;
        }

        /// <summary>
        /// Linear scan of the weapon-category store items that returns the first one whose ItemID
        /// matches. It gives null when the list is missing or nothing matches.
        /// </summary>
        private static StoreItem GetWeaponStoreItem(int weaponID)
        {
            var items = GameStoreDataManager.GetInstance().GetItemTypeList(StoreItem.BelongingType.Weapon);
            if (items == null)
            {
                return null;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] == null)
                {
                    continue;
                }
                if (items[i].ItemID == weaponID)
                {
                    return items[i];
                }
            }
            return null;
        }


    }

    /// <summary>
    /// 武器属性展示结构
    /// </summary>
    public struct WeaponShowParam
    {
        /// <summary>
        /// Display name from the attribute-show config, or null when none was found.
        /// </summary>
        public string AttrName;
        public int AttrValue;
        public int DefaultWeaponValue;
        /// <summary>
        /// Gain over the default weapon, computed on each read. For example, 120 - 100 = 20, and
        /// the value is negative when the weapon is worse. The sub-attribute list is sorted by it.
        /// </summary>
        public int AddValue
        {
            get
            {
                return AttrValue - DefaultWeaponValue;
            }
        }
        public int WeaponAttributeId;
    }
}
