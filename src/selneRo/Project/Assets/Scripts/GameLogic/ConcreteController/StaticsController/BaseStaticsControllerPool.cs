using System.IO;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
	// Token: 0x020009C2 RID: 2498
	internal class BaseStaticsControllerPool : TPoolClass<BaseStaticsController>
	{
		// Token: 0x0600AFE8 RID: 44008 RVA: 0x00000743 File Offset: 0x0000E943
		public BaseStaticsControllerPool()
		{
		}
	}
}
