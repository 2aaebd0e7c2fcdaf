/*
 * Computes combat power for equipment and answers questions about strengthening limits and store
 * sales. Power is summed per attribute. GetPropPowerValue turns each basic attribute modifier and
 * each extra attribute into a value, then converts it through a delegate supplied by
 * InitPowerValueFun; until that delegate is set, every item's power is 0. The strengthening limits
 * come from the Lua package PVECost, fetched once in the constructor, and each Lua helper returns
 * 0 when the state is missing or the read throws. Store checks read GameStoreDataManager and fall
 * back to the CanNotBuyReason texts.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Strengthen;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using xGameEngine.DataComponet;

namespace selneRo.Project.Assets.Scripts.Prop
{
    public class GamePropHelper
    {
        /// <summary>
        /// Created on first access through Instance.
        /// </summary>
        private static GamePropHelper _instance;

        /// <summary>
        /// 道具对计算战斗力的方法
        /// </summary>
        /// <param name="attrID"></param>
        /// <param name="attrValue"></param>
        /// <returns></returns>
        public delegate int GetValueFunc(int attrID, float attrValue);
        private xGameLuaMgr m_luaState;
        private static string LUA_FILE_PATH = "PVECost";

        private static string LUA_PROP_LIMIT_LEVEL_FUN = "Strengthen_LEVEL_UP";
        private static string LUA_PROP_LIMITSUM_LEVEL_FUN = "Strengthen_NEED_SumonnorLevel";
        /// <summary>
        /// Null until InitPowerValueFun receives a non-null function; GetAttributePowerValue
        /// returns 0 while it is null.
        /// </summary>
        private GetValueFunc _acGetBattleValueFun;

        #region 构造函数

        public GamePropHelper()
        {
            m_luaState = UniluaManager.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (m_luaState == null)
            {
                DevDebug.LogError(string.Format("加载Lua脚本{0}失败，未找到脚本", LUA_FILE_PATH));
            }
        }
        #endregion

        #region 接口
        public static GamePropHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GamePropHelper();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 道具对计算战斗力的方法
        /// </summary>
        /// <param name="fun"></param>
        public void InitPowerValueFun( GetValueFunc fun)
        {
            // A null function is rejected with a log, and any function set earlier stays in use.
            if (fun == null)
            {
                DevDebug.LogError("战斗力脚本初始化失败");
                return;
            }
            _acGetBattleValueFun = fun;
        }


        public int GetPropPowerValue(AbstractProp prop)
        {
            if (prop == null)
            {
                return 0;
            }

            int nPowerValue = 0;
            // Only BattleProp items have power; anything else, like null, gives 0.
            BattleProp battleProp = prop as BattleProp;
            if (battleProp == null)
            {
                return 0;
            }
            
            //1、通过属性洗练计算战斗力，道具强化系数从道具强化属性提升。
            IList<int> ModifierIds = battleProp.Modifiers();
            // Looked up once for the item's strengthen level and quality; when it is null,
            // modifiers are used without scaling.
            StrengthenData strengthenData = TSingleton<StrengthenManager>.GetInstance().GetData(prop.StrengthenLevel, prop.Quality);
            for (int i = 0; i < ModifierIds.Count; i++)
            {
                AttributeModifierData attrModifierData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ModifierIds[i]);
                if (attrModifierData == null)
                {
                    continue;
                }

                //只处理基础属性
                if (attrModifierData.EffectType != AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.MODIFIER_BASICEFFECT_ATTR)
                {
                    continue;
                }

                float fAttrValue = attrModifierData.EffectTypeValue;
                if (attrModifierData.ModifyTypeValue == 2501)//暴击率特殊处理
                {
                    fAttrValue = fAttrValue / 100;
                }
                if (strengthenData != null)
                {
                    // Worked example: EffectTypeValue 200 with strengthen Attribute 15 gives 200 ×
                    // (1 + 15/100) = 230; the result is truncated to int before conversion, so
                    // 230.9 would count as 230.
                    fAttrValue = fAttrValue * (1 + (float)strengthenData.Attribute / 100);
                }

                // ModifyTypeValue also serves as the attribute ID passed to the power function.
                int iPower = GetAttributePowerValue(attrModifierData.ModifyTypeValue, (int)fAttrValue);

                nPowerValue += iPower;
            }

            //2、通过额外属性计算战斗力，如果有额外属性
            ExtraAttrEquipableProp extraProp = prop as ExtraAttrEquipableProp;
            if (extraProp != null)
            {
                IList<EquipExtraAttibute> extraAttrList = extraProp.GetExtraAttrList();
                for (int i = 0; i < extraAttrList.Count; i++)
                {
                    // Extra attribute values are divided by 100 here, e.g. 1250 becomes 12.5, and
                    // then truncated to 12 before conversion.
                    float fAttrValue = extraAttrList[i].attrValue / 100f;
                    int iPower = GetAttributePowerValue((int)extraAttrList[i].attrType, (int)fAttrValue);

                    nPowerValue += iPower;
                }
            }

            return nPowerValue;
        }

        /// <summary>
        /// 获取道具洗练强化上限
        /// </summary>
        /// <param name="charLevel">玩家等级</param>
        /// <param name="propQuality">道具品质</param>
        /// <returns></returns>
        public int GetPropLimitStrengthenLevel(int charLevel, int propQuality)
        {
            // Pushes the Strengthen_LEVEL_UP global, then charLevel and propQuality, reads stack
            // slot 2 as an integer and pops two values; a null state or any exception logs and
            // gives 0.
            int nStrengthLevel = 0;
            try
            {
                m_luaState.GetGlobal(LUA_PROP_LIMIT_LEVEL_FUN);
                m_luaState.PushInteger(charLevel);
                m_luaState.PushInteger(propQuality);
                nStrengthLevel = m_luaState.ToInteger(2);
                m_luaState.Pop(2);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", LUA_PROP_LIMIT_LEVEL_FUN, e));
                return 0;
            }

            return nStrengthLevel;
        }

        public int GetPropLimitSumonnorLevel(int strengthLevel, int propQuality)
        {
            int nStrengthLevel = 0;
            try
            {
                // Logs both arguments, then follows the same pattern with the
                // Strengthen_NEED_SumonnorLevel global, reading slot 1 and popping one value.
                DevDebug.Log(strengthLevel);
                DevDebug.Log(propQuality);
                m_luaState.GetGlobal(LUA_PROP_LIMITSUM_LEVEL_FUN);
                m_luaState.PushInteger(strengthLevel);
                m_luaState.PushInteger(propQuality);
                nStrengthLevel = m_luaState.ToInteger(1);
                m_luaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", LUA_PROP_LIMIT_LEVEL_FUN, e));
                return 0;
            }

            return nStrengthLevel;
        }


        public int GetPropMaxStrengthenLevel(int propQuality)
        {
            int nMaxStrengthLevel = 0;
            try
            {
                // Uses the same global as GetPropLimitStrengthenLevel with 0 as the character
                // level, but reads slot 1 and pops two values.
                m_luaState.GetGlobal(LUA_PROP_LIMIT_LEVEL_FUN);
                m_luaState.PushInteger(0);
                m_luaState.PushInteger(propQuality);
                nMaxStrengthLevel = m_luaState.ToInteger(1);
                m_luaState.Pop(2);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("回调脚本函数 {0}  失败 {1}", LUA_PROP_LIMIT_LEVEL_FUN, e));
                return 0;
            }

            return nMaxStrengthLevel;
        }
        /// <summary>
        /// 是否是可叠加的道具
        /// </summary>
        /// <param name="itemType">道具类型</param>
        /// <returns>bool</returns>
        public bool IsOverlappedItem(selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType itemType)
        {
            // Hero, skin, weapon and decoration items are treated as non-stacking; every other
            // belonging type counts as stackable.
            switch (itemType)
            {
                case selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Hero:
                case selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Skin:
                case selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Weapon:
                case selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Decoration: return false;
                default: break;
            }

            return true;
        }
        /// <summary>
        /// 判断物品是否已下架和下架原因
        /// 返回true 表示下架
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="offSellDesc"></param>
        /// <returns></returns>
        public bool CheckOffSell(selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType itemType ,int itemID, out string offSellDesc)
        {
            // Returns true (off sale) in two cases: the item is not in the store, with the default
            // reason text, or its OnSell flag is 0, with the store's own OffSellDesc. Otherwise it
            // returns false, and offSellDesc still gets the default text because out parameters
            // must be assigned.
            StoreItem storeItem = GameStoreDataManager.GetInstance().GetStoreItemByTmplID(itemType, itemID);
            if (storeItem == null)
            {
                offSellDesc = CanNotBuyReason.Default;
                return true;
            }

            if (storeItem.OnSell == 0)
            {
                offSellDesc = storeItem.OffSellDesc;
                return true;
            }
            else
            {
                offSellDesc = CanNotBuyReason.Default;
            }
            return false;

        }
        /// <summary>
        /// 通过属性类型，属性值计算增量战斗力
        /// </summary>
        /// <param name="attributeID"></param>
        /// <param name="attributeValue"></param>
        /// <returns></returns>
        public int GetAttributePowerValue(int attributeID, float attributeValue)
        {
            if (_acGetBattleValueFun == null)
            {
                return 0;
            }

            // The attribute value is a float here, but GetPropPowerValue passes values that are
            // already truncated.
            return _acGetBattleValueFun(attributeID, attributeValue);
        }
        #endregion
    }
}
