/*
 * A pool type for BaseStaticsController that adds nothing to TPoolClass beyond an empty
 * constructor.
 */
using System.IO;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
	internal class BaseStaticsControllerPool : TPoolClass<BaseStaticsController>
	{
		public BaseStaticsControllerPool()
		{
		}
	}
}
