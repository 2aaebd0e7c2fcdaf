/*
 * Reads the BReset flag of the CombatDataRemoteManager singleton on each run and maps it to one
 * node result, with no actor lookup beforehand.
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
	/// Scene-level check that succeeds while the combat data manager reports a reset (reconnect).
	/// </summary>
	[global::React.xReactNode("检查关卡重连")]
	[global::React.ReactNode]
	internal class CheckCombatReset:SceneNode
	{
		public CheckCombatReset()
		{
		}
		
		public override IEnumerator<NodeResult> NodeTask()
		{
			// The flag is read fresh each time the task starts, and nothing is cached in the node,
			// so a later run can give a different result.
			if (TSingleton<CombatDataRemoteManager>.GetInstance().BReset)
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
			return string.Format ("检查关卡重连");
		}
	}
}
