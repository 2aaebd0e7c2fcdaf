/*
 * Store view for the Other category. Its Index always reports StoreState_Other, which matches the
 * key it is registered under. Its updates do nothing, and entering succeeds whenever the base
 * view's entry succeeds.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StoreOtherView : StoreBaseStateView
    {
        public StoreOtherView()
            : base()
        {
            
        }

        public override void FixedUpdate(float fElapseTime)
        {

        }

        public override int Index
        {
            get
            {
                return (int)StoreStateType.StoreState_Other;
            }

            set
            {
                // Assignments are ignored, so Index never changes.
                ;
            }
        }
        public override int Update(float fElapseTime)
        {
            return 0;
        }


        public override bool OnEnter()
        {
            // A failed base entry is passed on as false.
            if (!base.OnEnter())
                return false;
            return true;
        }
    }
}
