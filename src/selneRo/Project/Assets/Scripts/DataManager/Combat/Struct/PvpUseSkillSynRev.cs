/*
 * Replays a skill use or cancel that the server syncs during PvP. Read decodes the caster id, the
 * skill id, three shorts, the target id, a target point and a yaw as floats, and a request-state
 * byte. For state 0, Invoke rebuilds a SkillParam from the caster, its target and the effect
 * position and rotation, then passes it to UseHeroSkillHelper.OnServerNotifyUseSkill under the
 * caster's team. State 1 cancels the skill, and any other state is ignored.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;


namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpUseSkillSynRev : AutoIReceriver<PvpUseSkillSynRev>
    {
        float tAngles;
        int unitId;
        int skillId;

        int x;
        int y;
        int z;

        int targetID;
        float xTarget;
        float yTarget;
        float zTarget;

        byte requestState;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                unitId = mRev.ReadInt();
                skillId = mRev.ReadInt();

                x = mRev.ReadShort();
                y = mRev.ReadShort();
                z = mRev.ReadShort();

                targetID = mRev.ReadInt();

                // The target point and yaw are raw floats, unlike the short-encoded fields before
                // them.
                xTarget = mRev.ReadFloat();
                yTarget = mRev.ReadFloat();
                zTarget = mRev.ReadFloat();
                tAngles = mRev.ReadFloat();

                requestState = mRev.ReadByte();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (requestState == 0)//begin
            {
                SkillParam tparam = SkillParam.AutoCreate();
                tparam.raiser = DynamicCharactorMgr.GetInstance().FindCharactor(unitId);
                if (null == tparam.raiser)
                {
                    return;
                }
                //平A替换技能Id
                HeroSkillModel model = tparam.raiser.GetSkillModelBySkillID(skillId);
                // The caster must have a skill model for this id. If GetSkillModelBySkillID
                // returns null, nothing is cast.
                if (model == null)
                    return;
                //技能目标还原
                if (targetID != 0)
                {
                    DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(targetID);
                    // A nonzero target id that matches no character leaves listTarget empty. Only
                    // a target id of 0 makes the caster its own target.
                    if (target != null)
                    {
                        tparam.listTarget.Add(target);
                        if (skillId == 1030001)//切换红BUFF特效目标
                        {
                            tparam.raiser.CurrentTransmits = target;
                        }
                        tparam.raiser.SetSkillEmeny(skillId, targetID);
                    }
                }
                else
                {
                    tparam.listTarget.Add(tparam.raiser);
                }
                //特效位置旋转角度还原
                if (GameConfigMgr.GetInstance().ClientReverseZ)
                {
                    tparam.Targetloc = new Vector3(xTarget, yTarget, -zTarget);
                }
                else
                {
                    tparam.Targetloc = new Vector3(xTarget, yTarget, zTarget);
                }
                // The skill transform is moved to the restored point before any rotation, so it is
                // positioned even when the yaw step is skipped.
                tparam.raiser.Skilltransform.position = tparam.Targetloc;

                // Rotation is applied only when the unmirrored yaw gives a non-identity
                // quaternion. A yaw of 0 or 360 therefore keeps the current facing in both axis
                // modes.
                if (Quaternion.Euler(0, tAngles, 0) != Quaternion.identity)
                {
                    if (GameConfigMgr.GetInstance().ClientReverseZ)
                    {
                        // Negating z mirrors facing, so the yaw becomes 180 minus the sent angle:
                        // 30 turns into 150, and 90 stays 90. The skill transform and the movement
                        // facing receive the same rotation.
                        tparam.raiser.Skilltransform.rotation = Quaternion.Euler(0, 180 - tAngles, 0);
                        tparam.raiser.RotateMove(Quaternion.Euler(0, 180 - tAngles, 0), true);
                    }
                    else
                    {
                        tparam.raiser.Skilltransform.rotation = Quaternion.Euler(0, tAngles, 0);
                        tparam.raiser.RotateMove(Quaternion.Euler(0, tAngles, 0), true);
                    }
                }
                tparam.SkillSourceType = skillId;
                UseHeroSkillHelper.OnServerNotifyUseSkill(tparam.raiser.TeamID, skillId, tparam);
            }
            else if (requestState == 1)//cancel
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(unitId);
                if (null == charactor)
                {
                    return;
                }
                // A cancel needs only the caster and skill id. The target, position and yaw fields
                // are not used here.
                UseHeroSkillHelper.OnServerNotifyCancleSkill(charactor, skillId);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
