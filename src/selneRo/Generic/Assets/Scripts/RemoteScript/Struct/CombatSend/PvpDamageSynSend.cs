/*
 * Packs one damage event from a DamageInfo into a fixed run of shorts, bytes and ints for the
 * network. Init copies and narrows the DamageInfo fields, then decides whether the event is
 * reported. The attacker must exist and must not be a trolley or magic tower. It is reported when
 * it is the main hero or is owned by the main hero, or else when this client is the main team
 * leader and the attacker is not a hero. ShouldSend returns true for every input, so all filtering
 * happens in Init, and Write emits the fields in declaration order.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpDamageSynSend : AutoISender<PvpDamageSynSend>
    {
        /// <summary>
        /// Init narrows IDs to short and team and type values to byte, so larger values are
        /// truncated; for example, an attacker ID of 70000 becomes 4464.
        /// </summary>
        short iAttackID;
		byte iAttackTeamID;
		byte eAttackerType;
		short iDefencerID;
		byte iDefencerTeamID;
		public byte eDefencerType;
		byte eSourceType;
		int iSourceID;
		int iDamage;
		/// <summary>
		/// Sent as 1 when DamageInfo.bCritical is true and as 0 otherwise.
		/// </summary>
		byte bCritical;
		byte eSourceIDType;
		int iSourceSkillID;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(iAttackID);
                send.WriteByte(iAttackTeamID); 
                send.WriteByte(eAttackerType);
                send.WriteShort(iDefencerID); 
                send.WriteByte(iDefencerTeamID); 
                send.WriteByte(eDefencerType); 
                send.WriteByte(eSourceType); 
                send.WriteInt(iSourceID); 
                send.WriteInt(iDamage); 
                send.WriteByte(bCritical); 
                send.WriteByte(eSourceIDType);
                send.WriteInt(iSourceSkillID);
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
			if (datas.Length < 1)
			{
                return false;
			}
			
			// If datas[0] is not a DamageInfo, the as cast yields null and the event is dropped.
			DamageInfo context = datas[0] as DamageInfo;
			if (context == null)
			{
                return false;
			}
			
			iAttackID = (short)context.iAttackID;
			iAttackTeamID = (byte)context.iAttackTeamID;
			eAttackerType = (byte)context.eAttackerType;
			iDefencerID = (short)context.iDefencerID;
			iDefencerTeamID = (byte)context.iDefencerTeamID;
			eDefencerType = (byte)context.eDefencerType;
			eSourceType = (byte)context.eSourceType;
			iSourceID = context.iSourceID;
			iDamage = context.iDamage;
			iSourceSkillID = context.iSourceSkillID;
			
			bCritical = 0;
			if (context.bCritical != false)
				bCritical = 1;
			
			eSourceIDType = (byte)context.eSourceIDType;
			
			// The attacker is looked up by the truncated short ID, widened back to int.
			DynamicCharactor atter = DynamicCharactorMgr.GetInstance().FindCharactor((int)iAttackID);
			if (atter == null)
			{
				return false;
			}
			
			if (atter.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_TROLLEY ||
			    atter.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_MAGICTOWER)
			{
				return false;
			}
			
			// Damage dealt by the local main hero, or by a unit the main hero owns, is always
			// reported.
			if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == atter.InstanceID ||
			    atter.OwnerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
			{
				return true;
			}
			
			// Any other hero's damage is dropped. Non-hero attackers are reported only when this
			// client is the main team leader.
			if (!TSingleton<CombatDataRemoteManager>.GetInstance().IsMainTeamLeader() ||
			    atter.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_HERO)
			{
				return false;
			}
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
