/*
 * Equips a character's amulets when the controller is given a character. Setting Context looks up
 * the combat record by team and role ID, then the amulet package by that record's charId. Each
 * amulet item's BattleProp is then equipped on the character. Any missing link in that chain stops
 * the process with nothing equipped.
 */
#region Using directives

using System.IO;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameEngine.DataComponet;
using xGameUtility;
using xGameUtility.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.Others.AmuletSystem;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController
{
    public class HeroAmuletController : TPoolClass<HeroAmuletController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        private DynamicCharactor m_context;
        /// <summary>
        /// Package and item list from the last lookup, dropped on Dispose.
        /// </summary>
        private AmuletPackage m_find;
        private IList<AmuletPacakgeItem> _totalAttributeDecorate;

        public HeroAmuletController()
        { }

        public void Save(BinaryWriter bw)
        {}

        public bool Load(BinaryReader br)
        {
            return true;
        }

        #region Implement interface
        public DynamicCharactor Context
        {
            get{ return m_context;}
            set
            {
                // Only a non-null value is stored and starts the lookup; assigning null leaves
                // m_context unchanged.
                if (value != null)
                {
                    m_context = value;
                    _OnSetContext(m_context);
                }
            }
        }

        public int Update(float fElpaseTime)
        {
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {}

        public void Reset()
        {}

        public void Dispose(bool bShouldRecycle)
        {
            m_find = null;
            _totalAttributeDecorate = null;
            Context = null;
            if (bShouldRecycle)
            {
                TPoolClass<HeroAmuletController>.Recycle(this);
            }
        }

        public void Clear()
        { }
        #endregion

        private void _OnSetContext(DynamicCharactor context)
        {
            if (context == null)
            {
                return;
            }

            // The combat record ties the hero's team and role to the charId that the amulet system
            // is keyed by.
            CombatCharInfo charInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(context.TeamID,
                                                                                                             context.staticData.RoleID);

            if (charInfo == null)
            {
                return;
            }
            m_find = TSingleton<AmuletSystemMgr>.GetInstance().GetCharactorPackage(charInfo.charId);

            if (m_find == null)
            {
                return;
            }

            _totalAttributeDecorate = m_find.GetAmuletList();
            if (_totalAttributeDecorate == null)
            {
                return;
            }

            _ActiveAmuletAttribute();
        }

        private void _ActiveAmuletAttribute()
        {
            // Relies on m_context and the item list having been set by _OnSetContext first.
            if (m_context == null || _totalAttributeDecorate == null)
            {
                return;
            }

            for (int i = 0; i < _totalAttributeDecorate.Count; i++)
            {
                // Items without data are skipped, as are those whose GetItem returns null.
                if (_totalAttributeDecorate[i].Data == null)
                {
                    continue;
                }
                BattleProp prop = _totalAttributeDecorate[i].Data.GetItem();
                // Each prop is equipped on the character, with the prop itself passed as the
                // second argument.
                if (prop != null)
                prop.Equip(m_context, prop);
            }
        }
    }
}
