/*
 * Hands out pooled CharactorEffectController instances through the TPoolClass base, and calls Init
 * on each one when AutoCreate receives true.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
	using xGameUtility;

	public class CharactorEffectControllerPool : TPoolClass<CharactorEffectController>
	{
		#region CLASSPOOL
		public static CharactorEffectController AutoCreate(bool bInit)
		{
			CharactorEffectController ret = AutoCreate();
			if(bInit)
			{
				ret.Init();
			}
			return ret;
		}
		#endregion
	}
}
