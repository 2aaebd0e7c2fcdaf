/*
 * Neutral battle state, used as the idle state. It stores nothing, never blocks a normal or forced
 * interrupt, and its Update returns 0, so it never asks the machine to leave; BattleFightState
 * overrides what it needs.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleState
{
	using System.IO;
	using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;

	public class BattleStateBase : DynamicCharactorState
	{

		public BattleStateBase(){}

		public override void Save(BinaryWriter bw)
		{
			return ;
		}

		public override void Load(BinaryReader br)
		{
			return ;
		}

		public override bool TryChange ()
		{
			return true;
		}

		public override bool CanInterrupt(int iTargetIndex)
		{
			return true;
		}
		
		public override bool CanForceInterrupt(int iTargetIndex)
		{
			return true;
		}
		
		public override bool OnEnter()
		{
			return true;
		}
		
		public override bool OnExit()
		{
			return true;
		}
		public override int Update(float fElapseTime)
		{
			return 0;
		}
		public override void FixedUpdate(float fElapseTime)
		{
		}
	}
}
