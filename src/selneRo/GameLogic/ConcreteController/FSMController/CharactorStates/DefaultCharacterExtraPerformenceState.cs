/*
 * Hands out pooled extra-performance states initialized with an animation name. Entering such a
 * state stops the current animation and succeeds at once. Disposing it can return it to its own
 * pool.
 */
using xGameUtility;

namespace selneRo.GameLogic.ConcreteController.FSMController.CharactorStates
{
	//=========================static

	internal class DefaultCharactorExtraPerformenceStatePool : TPoolClass<DefaultCharactorExtraPerformenceState>
    {
		public static DefaultCharactorExtraPerformenceState AutoCreate(string strAnimName)
		{
			DefaultCharactorExtraPerformenceState state = TPoolClass<DefaultCharactorExtraPerformenceState>.AutoCreate();
			state.Init(strAnimName);
			return state;
		}
    }

	//=========================declare class
    internal class DefaultCharactorExtraPerformenceState : CharactorExtraPerformenceState
    {
        #region interfaces

        public DefaultCharactorExtraPerformenceState()
        {

        }

		public override void Dispose( bool bShouldRecycle)
        {
            // Base cleanup runs with false, so the recycle into this type's pool happens only
            // here.
            base.Dispose(false);
			if(bShouldRecycle)
            	TPoolClass<DefaultCharactorExtraPerformenceState>.Recycle( this );
        }

		public override bool OnEnter()
		{
			_StopAnimation ();

			return true;
		}

        #endregion
    }
}
