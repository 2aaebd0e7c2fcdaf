/*
 * Processes a delayed death report from the server. Read decodes the killer, victim, kill source,
 * reward amounts and an assist list. Invoke records assists for hero deaths and raises
 * ELE_ACTOR_DELAY_DEAD on LevelEventManager with the victim as sender. The killer is optional, but
 * no death event is raised unless the dead character exists locally.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpCombatDelayDeadRev : AutoIReceriver<PvpCombatDelayDeadRev>, IReceriver
    {
        private int mKillerId;      //击杀者
        private int mDeadId;        //被击杀者
        private int mSourceID;       //击杀来源
        private int mSourceSkillID;     //击杀来源技能
        private byte mDamageType;        //击杀来源类型
        private int mMoney;
        private int mExp;
        private int mDeadstate;
        private List<int> mAssistList;
        public PvpCombatDelayDeadRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A new list is allocated on each Read, so an event raised earlier keeps its own
                // assist list instead of seeing the next message's entries.
                mAssistList                       = new List<int>();
                mKillerId                         = mRev.ReadInt();
                mDeadId                           = mRev.ReadInt();
                mSourceID                         = mRev.ReadInt();
                // The damage type byte sits between the source ID and the source skill ID on the
                // wire, which differs from field declaration order.
                mDamageType                       = mRev.ReadByte();

                mSourceSkillID                    = mRev.ReadInt();
                // Money and experience arrive as 16-bit values.
                mMoney                            = mRev.ReadShort();
                mExp                              = mRev.ReadShort();
                mDeadstate						  = mRev.ReadByte();

                // The assist count and each assist ID are 16-bit. A count of zero or below leaves
                // the list empty; a count of 2 followed by IDs 5 and 9 gives a list of 5 and 9.
                int assistCount                   = mRev.ReadShort();
                for (int i = 0; i < assistCount;i++)
                {
                    int id = mRev.ReadShort();
                    mAssistList.Add(id);
                }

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
            DynamicCharactor mNetCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(mKillerId);
            DynamicCharactor mDeadCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(mDeadId);

            // Whether or not the killer is found, assists are added to LevelInfoManager only when
            // the victim exists and is a hero.
            if (mNetCharactor == null)
            {
                if (mDeadCharactor != null && mDeadCharactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HERO)
                {
                    TSingleton<LevelInfoManager>.GetInstance().AddPlayerAssist(mAssistList);
                }

            }
            else
            {
                if (mDeadCharactor != null && mDeadCharactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HERO)
                {
                    TSingleton<LevelInfoManager>.GetInstance().AddPlayerAssist(mAssistList);
                }
            }


            if (mDeadCharactor != null)
            {
                DeadEventArgs args = TEventArgs<DeadEventArgs>.AutoCreate();
                args.iDeadActorID = mDeadCharactor.InstanceID;
                args.iAttackActorID = mKillerId;
                // Attacker role and team are filled only when the killer and its static data are
                // known; otherwise they stay as AutoCreate supplied them.
                if (mNetCharactor != null && mNetCharactor.staticData != null)
                {
                    args.eAttackerType = (int)mNetCharactor.staticData.RoleType;
                    args.iAttackerTeam = mNetCharactor.TeamID;
                }
                args.iSourceID = mSourceID; ;
                args.iSourceSkillID = mSourceSkillID;
                args.iMoney = mMoney;
                args.iExp = mExp;
                args.mAssistList = mAssistList;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DELAY_DEAD, mDeadCharactor, args);
                
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
