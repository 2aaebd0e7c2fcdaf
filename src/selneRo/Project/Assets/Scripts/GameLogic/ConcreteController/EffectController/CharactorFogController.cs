/*
 * Keeps a character's fog-of-war client set up for the team the level currently views from.
 * Assigning Context adds the fog client component if it is missing, binds it for code updates,
 * forgets the last team and runs the fog setup at once. Each Update repeats the check but resends
 * setup only when the current team ID differs from the last one seen. Save, Load, FixedUpdate,
 * Reset, Clear and onCVisible do nothing.
 */
using System.IO;
using UnityEngine;
using selneRo;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    public class CharactorFogController : TPoolClass<CharactorFogController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        public CharactorFogController()
        {
        }
        private DynamicCharactor m_context;
        /// <summary>
        /// -1 means no team seen yet, so the next UpdateFog sends setup unless the current team ID
        /// is also -1.
        /// </summary>
        private int m_iLastTeamID = -1;
        public void Save(BinaryWriter bw)
        {
        }

        public bool Load(BinaryReader br)
        {
            return true;
        }

        private void UpdateFog()
        {
            // InitFog is sent once per team switch rather than every frame.
            if (m_iLastTeamID != TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID)
            {
                m_iLastTeamID = TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID;

                FogClientParam parma = new FogClientParam();
                parma.Actor = m_context;
                parma.IgnoreHeight = false;
                bool bFriend = LevelInfoManager.IsFriend(m_context.TeamID, m_iLastTeamID);

                if (bFriend)
                {
                    parma.Player = true;
                    // The float range is truncated, so a FogRange of 7.9 gives a radius of 7.
                    parma.Radius = (int)m_context.staticData.FogRange;
                    m_context.gameObject.SendMessage("InitFog", parma);
                    // Friendly characters clear bit 4 of the visible mask, and hostile non-trap
                    // characters set it; traps keep their current mask.
                    m_context.SetActorVisible(m_context.VisibleMask & ~4);
                }
                else
                {
                    parma.Player = false;
                    parma.Radius = (int)m_context.staticData.FogRange;
                    m_context.gameObject.SendMessage("InitFog", parma);
                    if (m_context.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.TRAP)
                    {
                        m_context.SetActorVisible(m_context.VisibleMask | 4);
                    }
                }
            }
        }

        public DynamicCharactor Context
        {
           get
           {
               return m_context;
           }
            set {
                m_context = value;
                if (m_context != null)
                {
                    if (m_context.gameObject.GetComponent("XDataXftFowClient") == null)
                    {
                        m_context.gameObject.AddComponent("XDataXftFowClient");
                        SingletonMonoBehavior<CodeUpdateManager>.Instance.bind("XDataXftFowClient", m_context.gameObject);
                    }
                    // Forces a fresh setup for the newly assigned character even if the team has
                    // not changed.
                    m_iLastTeamID = -1;
                    UpdateFog();
                }
            }
        }

        public int Update(float fElpaseTime)
        {
            UpdateFog();
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable
        {get;set;}

        public void onCVisible(bool bCVisible)
        {

        }

        public void Reset()
        {
        }

        public void Dispose(bool bShouldRecycle)
        {
            // Fields are not cleared before pooling; the Context setter resets the team ID when
            // the object is reused.
            if (bShouldRecycle)
                Recycle(this);
        }

        public void Clear()
        {
        }
    }
}
