/*
 * Picks the creator object that builds a character of a given role, then hands it either creation
 * or a model swap. A role ID is first resolved through DynamicCharactorDataMgr to its static data.
 * The creator whose CreateType equals that data's RoleType then does the work. The creator list is
 * filled once in the constructor, and lookups never add to it. After Dispose clears the list,
 * every lookup on this instance yields null.
 */
namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using xGameData;
    using xGameData.Charactor;
    using static xGameData.Charactor.CharactorDataDefine;
    using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
    using xGameUtility;
    using xGameUtility.Helper;
    internal class CharactorCreatorFactory : TSingleton<CharactorCreatorFactory>, System.IDisposable
    {
        /// <summary>
        /// Holds one creator per role type. Several role types share a creator class: soldier and
        /// creep both use SoliderCreator, and six building roles use BuildingCreator. No role type
        /// is listed twice, so Find never has to choose between two matches.
        /// </summary>
        private List<AbastructCharactorCreator> m_listCreator = new List<AbastructCharactorCreator>();

        public CharactorCreatorFactory()
        {
            this._InitCreatorList();
        }

        public void Dispose()
        {
            // Once the list is empty, CreateCharactor logs an error and returns null for any role,
            // and OnModelChanged does nothing.
            this.m_listCreator.Clear();
        }

        /// <summary>
        /// Returns null and logs an error when the role ID has no static data or no creator is
        /// registered for its role type. Otherwise it returns whatever the chosen creator builds.
        /// createParam is passed by ref, so the creator works on the caller's own value.
        /// </summary>
        public DynamicCharactor CreateCharactor(ref AbastructCharactorCreator.CharactorCreateParam createParam)
        {
            AbastructCharactorCreator creator = this._FindCreatorByRoleID(createParam.RoleID);

            if (creator == null)
            {
                DevDebug.LogError(string.Format("Failed to create charactor {0} find creator failed!", createParam.RoleID));
                return null;
            }

            return creator.CreateCharactor(ref createParam);
        }

        /// <summary>
        /// Unlike CreateCharactor, this silently ignores a null actor, missing static data or an
        /// unmatched role, so a model swap for an unknown role is skipped.
        /// </summary>
        public void OnModelChanged(DynamicCharactor actor, GameObject newObj)
        {
            if (null == actor || null == actor.staticData)
            {
                return;
            }

            AbastructCharactorCreator creator = this._FindCreatorByRoleID(actor.staticData.RoleID);

            if (null == creator)
            {
                return;
            }

            creator.OnMdlChanged(actor, newObj);
        }

        /// <summary>
        /// A role type with no entry here cannot be created, and its model changes are ignored.
        /// </summary>
        private void _InitCreatorList()
        {
            this.m_listCreator.Add(new ConcreteCreator.HeroCreator(EACTORROLETYPE.ACTORROLE_HERO));
            this.m_listCreator.Add(new ConcreteCreator.SoliderCreator(EACTORROLETYPE.ACTORROLE_SOLDIER));
            this.m_listCreator.Add(new ConcreteCreator.SoliderCreator(EACTORROLETYPE.ACTORROLE_CREEP));
            this.m_listCreator.Add(new ConcreteCreator.BuildingCreator(EACTORROLETYPE.ACTORROLE_TOWER));
            this.m_listCreator.Add(new ConcreteCreator.BuildingCreator(EACTORROLETYPE.ACTORROLE_HEROTOWER));

            this.m_listCreator.Add(new ConcreteCreator.BuildingCreator(EACTORROLETYPE.ACTORROLE_EMBLEM));
            this.m_listCreator.Add(new ConcreteCreator.BuildingCreator(EACTORROLETYPE.ACTORROLE_CRYSTAL));
            this.m_listCreator.Add(new ConcreteCreator.BuildingCreator(EACTORROLETYPE.ACTORROLE_STATUE));

            this.m_listCreator.Add(new ConcreteCreator.BuildingCreator(EACTORROLETYPE.ACTORROLE_BASEBASE));
            this.m_listCreator.Add(new ConcreteCreator.ChestCreator(EACTORROLETYPE.ACTORROLE_CHEST));
            this.m_listCreator.Add(new ConcreteCreator.NPCCreator(EACTORROLETYPE.ACTORROLE_NPC));
            this.m_listCreator.Add(new ConcreteCreator.NPCCreator(EACTORROLETYPE.ACTORROLE_REDBUFF));
            this.m_listCreator.Add(new ConcreteCreator.EyeCreator(EACTORROLETYPE.ACTORROLE_EYE));
        }

        /// <summary>
        /// Lookup runs in two steps: role ID to static data, then RoleType to creator. For example,
        /// a role ID whose data has RoleType ACTORROLE_CREEP yields the second SoliderCreator in
        /// the list.
        /// </summary>
        private AbastructCharactorCreator _FindCreatorByRoleID(int iRoleID)
        {
            DynamicCharactorData staticData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(iRoleID);

            if (null == staticData)
            {
                return null;
            }

            return this.m_listCreator.Find((AbastructCharactorCreator creator) => { return creator.CreateType == staticData.RoleType; });
        }
    }
}
