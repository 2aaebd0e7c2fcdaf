/*
 * Reports a death, built by Init from seven entries. ShouldSend lets it through only on a
 * connected near-field server, and never for a dead trolley.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpRoleDieSend : AutoISender<PvpRoleDieSend>
    {
		int mKillerId;		
		byte mKillerTeam;	
		byte mKillerType;	
		int mDeadId;		
		byte mDamageType;	
		int mSourceID;		
		int mSourceSkillID;	
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mKillerId);
				send.WriteByte(mKillerTeam);
				send.WriteByte(mKillerType);
				send.WriteInt(mDeadId);
				// The wire order differs from the datas order. The wire carries killer ID, team
				// and type, then dead ID, source ID, damage type and skill ID, while datas begins
				// with the dead ID.
				send.WriteInt(mSourceID);
				send.WriteByte(mDamageType);
				send.WriteInt(mSourceSkillID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
			if (datas.Length < 7)
			{
				return false;
			}
			
			// Both IDs are stored as full ints, so an ID above 255 is kept whole.
			mDeadId = (int)datas[0];
			mKillerId = (int)datas[1];
			// Team, type and damage type arrive as boxed ints and keep only their low byte.
			mKillerTeam = (byte)(int)datas[2];
			mKillerType = (byte)(int)datas[3];
			mDamageType = (byte)(int)datas[4];
			mSourceID = (int)datas[5];
			mSourceSkillID = (int)datas[6];
			
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
			if (!xGameUtility.TSingleton<NearFieldManager>.GetInstance().IsServer())
			{
				return false;
			}
			
			if (!xGameUtility.TSingleton<NearFieldManager>.GetInstance().IsConnected())
			{
				return false;
			}
			
			// datas[0] is the dead ID here as well, and ShouldSend reads it without checking the
			// array length.
			int id = (int)datas[0];
			DynamicCharactor deadpchar = DynamicCharactorMgr.GetInstance().FindCharactor(id);
			
			// When IsValid rejects the character, the trolley test is skipped and the death is
			// sent.
			if (CharactorHelper.IsValid(deadpchar) && deadpchar.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_TROLLEY)
			{
				return false;
			}
			
			return true;
        }
    }
}
