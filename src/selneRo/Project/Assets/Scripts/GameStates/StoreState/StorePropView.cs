/*
 * Store view for the Prop category. It does no per-frame work, and its only behaviour is a fixed
 * Index of StoreState_Prop. OnEnter reports success whenever the base view's OnEnter does.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StorePropView : StoreBaseStateView
    {
        public StorePropView()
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
                return (int)StoreStateType.StoreState_Prop;
            }

            set
            {
                // Assigned values are discarded, so the index stays tied to this class.
                ;
            }
        }
        public override int Update(float fElapseTime)
        {
            return 0;
        }


        public override bool OnEnter()
        {
            // Passes on the base view's refusal to enter.
            if (!base.OnEnter())
                return false;
            return true;
        }
    }
}
