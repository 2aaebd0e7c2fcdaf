/*
 * Reads three ints from a server record (an actor instance id, an attribute id and a value) and
 * applies the value in Invoke according to the attribute id. A level-up id is passed to
 * CombatStrategy with no character lookup. A fixed set of other ids overwrite the character's
 * current value in DynamicData under that same id. One id sets SyncReliveCD on the character
 * instead. Any attribute id not listed causes no change, and ShouldInvoke never filters a record
 * out.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameData.Charactor;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Applies one hero attribute change from the server, keyed by attribute id.
    /// </summary>
    class Pvp_HeroAttributeSynRev : AutoIReceriver<Pvp_HeroAttributeSynRev>
    {
        /// <summary>
        /// Used only to find the character through DynamicCharactorMgr, except on the level-up
        /// path, which passes it on unchecked.
        /// </summary>
        int actor_instanceID;
        /// <summary>
        /// Compared against CharactorDataDefine.EACTORDATA values; a value matching none of them
        /// leaves Invoke without any effect.
        /// </summary>
        int attribute_enum;
        /// <summary>
        /// Applied as sent, with no range check, so zero or negative values reach the character
        /// data unchanged.
        /// </summary>
        int attribute_value;

        /// <summary>
        /// The fields are read in wire order: id, attribute, value. A short record throws, is
        /// reported through ReadError and returns false; fields assigned before the throw keep
        /// their new values.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actor_instanceID = mRev.ReadInt();
                attribute_enum = mRev.ReadInt();
                attribute_value = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each branch looks the character up again at this point and returns early if it is
        /// absent, so an update for a character not on this client is dropped silently.
        /// </summary>
        public void Invoke()
        {
            // This check is not in the else chain below, so a level-up notice is handled
            // separately from the attribute overwrite list.
            if(attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004)
            {
                // The value is passed as the new level. It runs even if the character is absent
                // here, and a level-up record never reaches the branches below.
                CombatStrategy.GetInstance().OnServerNotifyLevelup(actor_instanceID, attribute_value);
            }
            // This is the head of the else-if chain, so at most one of the following branches runs
            // for a record.
            if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                // The server value replaces the current one outright; the delegate ignores the old
                // value.
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                {
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101)
            {
                // The branches from here to 2005 repeat the same lookup and overwrite; only the
                // attribute id they match differs. The value is stored under that id.
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                { 
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                { 
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                { 
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                { 
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2301)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                { 
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2303)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                {
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2005)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                charactor.DynamicData.ModifyCurrentValue(attribute_enum, delegate(int currentValue)
                { 
                    return attribute_value;
                });
            }
            else if (attribute_enum == (int)CharactorDataDefine.EACTORDATA.ACTORDATA2551)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_instanceID);
                if (null == charactor)
                {
                    return;
                }
                // Unlike the other branches, 2551 bypasses DynamicData and writes the value
                // straight to SyncReliveCD, so nothing is stored under that attribute id.
                charactor.SyncReliveCD = attribute_value;
            }
        }

        /// <summary>
        /// Always true, so every record that reads successfully is applied.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
