/*
 * Scene node that looks up a spawn object by index and registers its world position as a battle
 * shop point, yielding Failure if the lookup fails.
 */
using System;
using System.Collections.Generic;

using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using System.Collections;

namespace selneRo.ReactNode
{
	[React.xReactNode("添加战斗商店刷新点")]
	[React.ReactNode]
	public class AddShopPointAction : React.SceneNode
	{
		[React.ReactVar("商店点索引")]
		public int ShopPosistion = 0;

		public override IEnumerator<React.NodeResult> NodeTask()
		{
			GameObject spawnPos = null;

			// The object's position is read only after a successful lookup.
			if (!LevelInfoManager.GetInstance().GetSpawnObject(ShopPosistion, out spawnPos))
			{
				yield return React.NodeResult.Failure;
			}
			else
			{
				LevelInfoManager.GetInstance().AddShopPoint(spawnPos.transform.position);

				yield return React.NodeResult.Success;
			}
		}

		public override string ToString()
		{
			return string.Format("[Action]添加{0}号商店点,", ShopPosistion);
		}
	}
}
