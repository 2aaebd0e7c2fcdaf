/*
 * Handles a server notice that an AI object was spawned for an existing character. Read takes five
 * ints, and Invoke packs the lifetime and parameter into an AIParamPvp and asks AICharactorManger
 * to create the actor from the given template ID.
 */
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpAIObjectBornRev : AutoIReceriver<PvpAIObjectBornRev>, IReceriver
    {
        private int m_nId;
        private int mSouceId;
        private int mTmpId;
        private int mLifeTime;
        /// <summary>
        /// Copied into AIParamPvp.rankey when the actor is created.
        /// </summary>
        private int mParam;
        public PvpAIObjectBornRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                m_nId = mRev.ReadInt();
                mSouceId = mRev.ReadInt();
                mTmpId = mRev.ReadInt();
                mLifeTime = mRev.ReadInt();
                mParam = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            AIParamPvp param = new AIParamPvp();
            param.lifetime = mLifeTime;
            param.rankey = mParam;
            // The spawn needs a source character, so when the source ID is not found among dynamic
            // characters the message is dropped without creating anything.
            DynamicCharactor source = DynamicCharactorMgr.GetInstance().FindCharactor(mSouceId);
            if (source == null)
            {
                return;
            }
            AICharactorManger.GetInstance().CreateAddActor(mTmpId, source, param);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
