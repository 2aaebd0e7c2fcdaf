/*
 * Compares the MapMode reported by the CombatDataRemoteManager singleton with the CombatMode field
 * and yields a single Success or Failure per run, without resolving an actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	/// <summary>
	/// Scene-level check that succeeds when the combat map mode equals CombatMode.
	/// </summary>
	[global::React.ReactNode]
	[xReactNode("检查地图模式")]
	internal class CheckMapMode:SceneNode
	{
		/// <summary>
		/// Defaults to DoubleStage, so a node whose field is never set checks for that mode.
		/// </summary>
		public CombatMapMode CombatMode=CombatMapMode.DoubleStage;
		public CheckMapMode()
		{
		}
		
		public override IEnumerator<NodeResult> NodeTask()
		{
			if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode==CombatMode)
			{
				yield return NodeResult.Success;
			}
			else
			{
				yield return NodeResult.Failure;
			}
		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition]地图模式是否是{0} ",CombatMode);
		}
	}
}
