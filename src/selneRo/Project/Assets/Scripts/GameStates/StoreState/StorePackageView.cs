/*
 * Store view for the Package category. Index is fixed to StoreState_Package so the manager can map
 * the view back to its key. FixedUpdate and Update do no work, and Update always returns 0.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StorePackageView : StoreBaseStateView
    {
        public StorePackageView()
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
                return (int)StoreStateType.StoreState_Package;
            }

            set
            {
                // Ignores the value, so the category index cannot be reassigned.
                ;
            }
        }
        public override int Update(float fElapseTime)
        {
            return 0;
        }


        public override bool OnEnter()
        {
            // Entry succeeds only if the base view's entry succeeds.
            if (!base.OnEnter())
                return false;
            return true;
        }
    }
}
