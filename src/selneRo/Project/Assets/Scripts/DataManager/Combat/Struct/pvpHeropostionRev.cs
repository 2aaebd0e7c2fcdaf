/*
 * Two receivers that place characters at positions from the network. pvpHeropostionRev reads an
 * int actor id, the x, y and z floats, and a state byte, then moves the actor's transform to that
 * point. When the state is DEFEND it sends a USER_MOVE combat message, and it ends by calling
 * ValidLogicPosition. PvpHeroResetPos reads a short actor id and the x and z values and keeps the
 * current height. It switches off MoveControl and requests the IDLE action with a server request
 * source. Its ShouldInvoke limits it to heroes other than the main hero and anything the main hero
 * owns.
 */
using System; 

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class pvpHeropostionRev : AutoIReceriver<pvpHeropostionRev>, IReceriver
    {
        float mTargetX;
        float mTargetZ;
        float mTargetY;
        int actor_id;  
		byte m_State;

        public pvpHeropostionRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                // Wire order is x, y, z, even though the fields are declared in the order x, z, y.
                actor_id = bev.ReadInt();
                mTargetX = bev.ReadFloat();
                mTargetY = bev.ReadFloat();
                mTargetZ = bev.ReadFloat();
                m_State = bev.ReadByte();

            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor character = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            // If the character or its transform is missing, the call ends with no position change.
            if (character == null || character.transform == null)
                return;

            Vector3 pos = new Vector3(mTargetX, mTargetY, mTargetZ);
            character.transform.position = pos;
			// The DEFEND report is built from the transform after the move, so it carries the new
			// x and z and the current yaw.
			if(m_State == (byte)CharStatus.DEFEND) 
			{		
			   NetManager netMgr = TSingleton<NetManager>.GetInstance();
			   // The payload is the instance id, x, z, the y-axis Euler angle and the DEFEND
			   // status, sent together with the character's team and AI type.
			   netMgr.SendToServerCombatProtcol((short)CProtocols.USER_MOVE, new object[] { character.InstanceID, (float)character.transform.position.x, (float)character.transform.position.z, (float)character.transform.rotation.eulerAngles.y, (byte)CharStatus.DEFEND }, character.TeamID, (int)character.AIType);
			}
			// The logic position is checked last, after the transform move and any report.
			character.ValidLogicPosition(pos, false);

        }

        public bool ShouldInvoke()
        {
            // There is no filtering here; unlike PvpHeroResetPos, the main hero and the characters
            // it owns are moved as well.
            return true;
        }
    }

    class PvpHeroResetPos : AutoIReceriver<PvpHeroResetPos>, IReceriver
    {
        float mX;
        float mZ;
        int actor_id;

        public PvpHeroResetPos()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                // Here the actor id is a short, unlike the int read by pvpHeropostionRev.
                actor_id = bev.ReadShort();
                mX = bev.ReadFloat();
                mZ = bev.ReadFloat();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor character = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);

            if (character == null)
                return;

            LevelUtility.ChangeActionArgs changeArg = TEventArgs<LevelUtility.ChangeActionArgs>.AutoCreate();
            changeArg.actionStatus = (byte)CharStatus.IDLE;
            // The request is marked as coming from the server, whereas PvpOpMsgsynRev leaves the
            // source unset.
            changeArg.source = RequestSource.RS_SERVER;

            // MoveControl is switched off before the position jump and before the idle request is
            // raised.
            character.MoveControl.Value = false;
            // Only x and z come from the message and y keeps the current height; for example, a
            // message of (10, 5) on a character at height 2 places it at (10, 2, 5).
            character.transform.position = new Vector3(mX, character.transform.position.y, mZ);

            TSingleton<LevelUtility.LevelEventManager>.GetInstance().RaiseEvent(LevelUtility.LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, character, changeArg);
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor character = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            if (character == null)
            {
                return false;
            }

            // Any role type other than HERO is rejected, so this reset applies only to heroes.
            if (character.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO)
            {
                return false;
            }

            //玩家自己状态有自己控制，不受服务器控制
            if (actor_id == LevelInfoManager.GetInstance().GetMainHeroID() ||
                character.OwnerID == LevelInfoManager.GetInstance().GetMainHeroID())
            {
                return false;
            }
            return true;
        }
    }
}
