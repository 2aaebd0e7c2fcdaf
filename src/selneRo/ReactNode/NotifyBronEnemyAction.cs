/*
 * Announces a new monster wave. NodeTask records Wave as the current wave in the level's combat
 * report data, then raises the wave-number event with the same value and reports Success. The args
 * object is a field and is reused on each run.
 */
using UnityEngine;
using System.Collections;
using React;
using System.Collections.Generic;
using xGameEngine.Audio;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.ReactNode
{
    [xReactNode("通知出生敌人")]
    [ReactNode]
    public class NotifyBronEnemyAction : SceneNode
    {
        [ReactVar]
        public int Wave;
        WaveArgs m_waveArg = new WaveArgs();


        public override IEnumerator<NodeResult> NodeTask()
        {
            DevDebug.Log("NotifyBronEnemyAction");
            // Overwrites the stored wave number; the lambda ignores the old value.
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue(
              (int)xGameData.Level.CombatData.CombatDataDefine.COMBAT_DATA_ID.COMBAT_DATA_WAVE,
              (iCurrentMoney) => { return Wave; });

            // Same number as was just stored, so the report data and the event agree.
            m_waveArg.wave = this.Wave;
            // The maximum shown is fixed at 25 whatever the level.
            m_waveArg.maxWave = 25;
            // Raised with no sender actor; listeners get only the args.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_NOTIFY_WAVENUM, null, m_waveArg);

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] 刷新第{0}波怪物", Wave);
        }
    }
}
