/*
 * Decodes a server kill notice, reports the death to CombatStrategy, and credits assists when the
 * dead unit is a player. Read collects the killer, victim, damage source, skill and rewards, plus
 * a short-counted list of assisting hero ids. Invoke looks both actors up in DynamicCharactorMgr
 * and chooses what to report by whether the killer is found locally. In both branches, a PLAYER
 * victim adds the assist list to LevelInfoManager.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpRoleDieRev : AutoIReceriver<PvpRoleDieRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int mKillerId;
        int mDeadId;
        int mSourceID;
        int mSourceSkillID;
        byte mDamageType;
        int mMoney;
        int mExp;
        int mDeadstate;
        System.Collections.Generic.List<int> mAssistList;
		public PvpRoleDieRev()
		{
		}

		public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
		{
			try
			{
                // The assist list is created fresh on every Read, so a reused receiver never
                // carries ids over from an earlier kill.
                mAssistList = new System.Collections.Generic.List<int>();
				mKillerId = mRev.ReadInt();
				mDeadId = mRev.ReadInt();
                mSourceID = mRev.ReadInt();
                // The damage type byte sits between the source ID and the skill ID on the wire.
                mDamageType = mRev.ReadByte();
                mSourceSkillID = mRev.ReadInt();
                mMoney = mRev.ReadShort();
                mExp = mRev.ReadShort();
                mDeadstate = mRev.ReadByte();
                // The assist count is read as a short and each assisting id as a short. A count of
                // 0 leaves an empty list, and a count of 2 consumes two more short reads.
                int tcount = mRev.ReadShort();
                for(int i = 0; i<tcount; i++)
                {
                    int heroid = mRev.ReadShort();
                    mAssistList.Add(heroid);
                }
            }
            catch (Exception ex)
			{
				selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			DynamicCharactor tKiller = DynamicCharactorMgr.GetInstance().FindCharactor(mKillerId);
			DynamicCharactor tDier = DynamicCharactorMgr.GetInstance().FindCharactor(mDeadId);

            // With a local killer, its TeamID, its role type cast to int and the received dead
            // state are reported.
            if(tKiller != null)
            {
                TSingleton<CombatStrategy>.GetInstance().OnServerNotifyDead(mDeadId, mKillerId, tKiller.TeamID, (int)tKiller.staticData.RoleType, mDamageType,
                mSourceID, mSourceSkillID, mMoney, mExp, mAssistList, mDeadstate, false);
                if (tDier != null && tDier.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER)
                    TSingleton<LevelInfoManager>.GetInstance().AddPlayerAssist(mAssistList);
            }
            else
            {
                // Without a local killer, team 0, the HERO role type and dead state 0 are sent
                // instead of any killer data.
                TSingleton<CombatStrategy>.GetInstance().OnServerNotifyDead(mDeadId, mKillerId, 0,
                    (int)CharactorDataDefine.EACTORROLETYPE.HERO, mDamageType,
                    mSourceID, mSourceSkillID, mMoney, mExp, mAssistList, 0, false);
                if (tDier != null && tDier.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER)
                    TSingleton<LevelInfoManager>.GetInstance().AddPlayerAssist(mAssistList);
            }
		}

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
