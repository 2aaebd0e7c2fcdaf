/*
 * Teleports the raiser outside PVP, either back to its respawn position or just in front of its
 * first target. Afterwards, if the raiser's OwnerID matches the main hero's master ID, the
 * raiser's resulting position and yaw are sent to the server.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.SkillEffect;
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{

    internal class TransInsEffectCmd : AutoSkillEffectInvokerCmd<TransInsEffectCmd>
    {
        public TransInsEffectCmd () {}
        
        /// <summary>
        /// Overrides the base gate; PVP is instead checked before each move.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, DataManager.SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            int param0 = data.GetParam(0);
            // Parameter 0 selects the destination: 0 is RespawnPos, and 1 is two units along the
            // first target's forward from its position. Any other value moves nothing.
            if (param0 == 0)
            {
                //暂时不处理pvp模式中出现该技能，因为目前没有这种模式
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
                {
                    param.raiser.transform.position = param.raiser.RespawnPos;
                }
            }
            else if (param0 == 1)
            {
                // Only the first target is used, and it must exist, be valid and be alive.
                if (param.listTarget.Count > 0 && param.listTarget[0].IsValid() && param.listTarget[0].Alive.Value)
                {
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
                    {
                        param.raiser.transform.position = param.listTarget[0].transform.position + param.listTarget[0].transform.forward * 2;                        
                    }
                }
            }
            // The report is sent whenever the owner matches, even if no move happened. It carries
            // the instance ID, x, z, yaw and a fixed byte 3, plus the team ID and AI type.
            if (param.raiser.OwnerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
            {
                //同步自定义技能效果
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)ServerListenerEvent.GOHOME,
                    new object[] { param.raiser.InstanceID, (float)param.raiser.transform.position.x, (float)param.raiser.transform.position.z, (float)param.raiser.transform.rotation.eulerAngles.y,
                        (byte)3,
                    },
                    param.raiser.TeamID, (int)param.raiser.AIType);
            }

            return base._CmplEffect(data, param);
        }
    }


}
