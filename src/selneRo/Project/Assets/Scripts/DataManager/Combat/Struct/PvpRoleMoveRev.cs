/*
 * Applies a server movement update to a remote actor. Read decodes the actor id, a target x/z, a
 * facing angle, a state byte and an optional second x/z position, scaling positions from
 * hundredths. ShouldInvoke rejects unknown actors and the main hero or its owned units. Invoke
 * converts the values to world space, honouring the ClientReverseZ setting, then either snaps the
 * actor to the server position or only rotates it. In both cases it hands the targets to the
 * actor's PlayerMoveController if one exists.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using xGameData.Charactor;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct {
    class PvpRoleMoveRev : AutoIReceriver<PvpRoleMoveRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver {
        float mTargetX;
        float mTargetZ;
        float mAngle;
        int actor_id;
        int mState;
        float mInferPosX;
        float mInferPosZ;
        bool moveflag;
        public PvpRoleMoveRev() {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev) {
            try {
                actor_id = mRev.ReadShort();
                // Positions are sent in hundredths, so a short of 1234 becomes 12.34. The angle is
                // used as whole degrees, without scaling.
                mTargetX = mRev.ReadShort() * 1.0f / 100;
                mTargetZ = mRev.ReadShort() * 1.0f / 100;
                mAngle = mRev.ReadShort();
                mState = mRev.ReadByte();
                // moveflag starts false and becomes true only when the optional second position is
                // read after CheckEnded(4) returns true.
                moveflag = false;
                if (mRev.CheckEnded(4)) {
                    mInferPosX = mRev.ReadShort() * 1.0f / 100;
                    mInferPosZ = mRev.ReadShort() * 1.0f / 100;
                    moveflag = true;
                }
            }
            catch (Exception ex) {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            // UsedSkillFlash is cleared on every invocation, before the actor lookup, so it resets
            // even when the actor turns out to be invalid.
            TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().UsedSkillFlash = false;

            DynamicCharactor role = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            // CharactorHelper.IsValid guards everything that follows, all of which reads
            // role.transform.
            if (!CharactorHelper.IsValid(role)) return;

            Vector3 serverPos = Vector3.zero;
            Vector3 inferpos = Vector3.zero;
            float yaw = mAngle;
            // With ClientReverseZ, both z values are negated and yaw becomes 180 minus the angle;
            // for example, z 3.5 becomes -3.5 and 30 degrees becomes 150. y always keeps the
            // actor's current height.
            if (TSingleton<GameConfigMgr>.GetInstance().ClientReverseZ == true) {
                serverPos = new Vector3(mTargetX, role.transform.position.y, -mTargetZ);
                inferpos = new Vector3(mInferPosX, role.transform.position.y, -mInferPosZ);
                yaw = 180.0f - mAngle;
            } else {
                serverPos = new Vector3(mTargetX, role.transform.position.y, mTargetZ);
                inferpos = new Vector3(mInferPosX, role.transform.position.y, mInferPosZ);
            }

            // Only actors whose OwnerID differs from GetMainHeroMasterID are moved; for any other
            // actor, Invoke changes nothing beyond UsedSkillFlash.
            if (role.OwnerID != TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroMasterID()) {
                // State 4 turns collision on, and every other state turns it off.
                if (mState == 4)
                    role.Collision = true;
                else
                    role.Collision = false;

                // For example, a role at (0,0,0) with the server at (3,0,4) is exactly 5 away and
                // is snapped. With the server at (3,0,3.9) the role is about 4.94 away and is only
                // rotated.
                float distance = Vector3.Distance(role.transform.position, serverPos);
                //大于5就强制瞬移到服务器位置
                if (distance >= 5.0f) {
                    role.transform.position = serverPos;
                    // After the transform is moved, ValidLogicPosition is called with the same
                    // point and false, and only then is the facing applied.
                    role.ValidLogicPosition(serverPos, false);

                    role.RotateMove(Quaternion.Euler(0.0f, yaw, 0.0f), true);

                    Vector3 updatedforward = role.transform.forward;
                    if (role.GetController<PlayerMoveController>() != null) {
                        role.GetController<PlayerMoveController>().SetTargetPos(serverPos, inferpos, updatedforward, moveflag);
                    }
                } else {
                    Vector3 oldforward = role.transform.forward;
                    role.RotateMove(Quaternion.Euler(0.0f, yaw, 0.0f), true);
                    Vector3 updatedforward = role.transform.forward;

                    // In observer mode the visible facing is put back to its old direction, but
                    // the controller still receives the rotated forward.
                    if (TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().m_bObserverMode)
                    {
                        role.transform.forward = oldforward;
                    }
                    if(role.GetController<PlayerMoveController>()!=null)
                    {
                        role.GetController<PlayerMoveController>().SetTargetPos(serverPos, inferpos, updatedforward, moveflag);
                    }
                }
            }
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor role = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);

            if (role == null)
                return false;
            // The actor ID and its OwnerID are both compared with GetMainHeroID here, while
            // Invoke's own filter uses GetMainHeroMasterID.
            if (actor_id == TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID()
                || role.OwnerID == TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
                return false;
            return true;
        }
    }
}
