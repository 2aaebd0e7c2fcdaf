/*
 * Exposes character queries to Lua scripts. Each method looks up a live character by id through
 * DynamicCharactorMgr and reads one value: an attribute with an addition applied, a combat value
 * by mapped type, a buff's stack count, or a tag's overlap count. When the character or the record
 * is missing, the method returns 0. SetCurLua stores the Lua manager on the instance.
 */
using xGameUtility;
using xGameUtility.Unilua;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.GameLogic.CharactorTriggerTag;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.Helper
{
    public class LuaHelper
    {
        xGameLuaMgr m_curLua = null;
        public static string LIB_NAME = "LuaHelper.cs";

        public void SetCurLua(xGameLuaMgr lua)
        {
            m_curLua = lua;
        }

        /// <summary>
        /// Returns the value DynamicData.GetAddValue writes out for this character; an unknown
        /// character id yields 0.
        /// </summary>
        public int GetCharactorProperites(int iCharactorID, int addProperites, int addvalue, int iProperitesEnum)
        {
            int iValue = 0;
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(iCharactorID);
            if (actor != null)
            {
                // The property enum is passed first, ahead of the addition kind and value, which
                // is not the order of this method's parameters.
                actor.DynamicData.GetAddValue(iProperitesEnum, addProperites, addvalue, out iValue);
            }
            return iValue;
        }

        public int GetCharactorBaseProperites(int iCharactorID, int luatype)
        {
            int iValue = 0;
            // Any int from Lua converts to EACTORDATA; a value with no named member is passed on
            // unchanged.
            CharactorDataDefine.EACTORDATA type = (CharactorDataDefine.EACTORDATA)luatype;
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(iCharactorID);
            if (actor != null)
            {
                actor.CombateData.GetValueByMappingType(type, out iValue);
            }
            return iValue;
        }
        public int GetCharactorBuffProperites(int iCharactorID, int iBuffID)
        {
            int iOverlay = 0;
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(iCharactorID);
            if (actor != null)
            {
                // Yields an enumerator over the character's effects with this buff id; a null
                // enumerator or an empty one gives 0.
                var it = TSingleton<CharactorBuffActionMgr>.GetInstance().GetCharactorEffectByID(actor.InstanceID, iBuffID);
                if (it == null)
                    return 0;
                if (it.MoveNext())
                    iOverlay = (it.Current as DynamicActorBuff).Overlay;
            }
            return iOverlay;
        }

        /// <summary>
        /// Static, unlike the other queries; it returns CurrentOverlap of the first tag the filter
        /// accepts by Data.ID, or 0.
        /// </summary>
        public static int GetCharactorTagProperites(int iCharactorID, int iTagID)
        {
            int iValue = 0;
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(iCharactorID);
            if (actor != null)
            {
                CharactorTagActor tagActor = TSingleton<CharactorTagManager>.GetInstance().GetActorTagByFilter(actor.InstanceID, (CharactorTagManager.TGetActorTagByFilter)
                    ((CharactorTagActor tag) => { return tag.Data.ID == iTagID; }));
                if (tagActor != null)
                {
                    iValue = tagActor.CurrentOverlap;
                }
            }
            return iValue;
        }
    }
}
