/*
 * Connects a level GameObject to level-wide managers: it registers itself as a trigger with
 * LevelTriggerDataManager in Awake and unregisters on destroy. It also offers one step and two
 * checks. StartCombatBattle raises the combat-start level event with no sender or arguments and
 * succeeds once. The two checks read the battle-started and all-loaded flags from
 * LevelInfoManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using React;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;


namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    public class ReactLevelBehaviour : MonoBehaviour
    {
        protected float m_fDetectRange = 1f;

        void Awake()
        {
            TSingleton<LevelTriggerDataManager>.GetInstance().AddTrigger(this.gameObject);
        }

        private void OnDestroy()
        {
            TSingleton<LevelTriggerDataManager>.GetInstance().RemoveTrigger(this.gameObject);
        }


        /// <summary>
        /// The event is raised only when the enumerator is first advanced.
        /// </summary>
        public IEnumerator<NodeResult> StartCombatBattle()
        {

            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBATANMI_START, null, null);

            yield return NodeResult.Success;
        }

        public bool BattleStart()
        {
            return TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value;
        }

       

        public bool AllPlayerFinishLoading()
        {
            if (TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.Value)
            {
                return true;
            }
            return false;
        }
    }

}
