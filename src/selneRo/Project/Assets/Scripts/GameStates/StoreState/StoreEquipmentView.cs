/*
 * The equipment store tab state, with Index fixed at 2 and writes ignored. The update hooks do
 * nothing or return 0, and OnEnter passes through the base result, which is always true.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StoreEquipmentView : StoreBaseStateView
    {
        public override void FixedUpdate(float fElapseTime)
        {
            
        }

        public override int Index
        {
            get { return 2; }
            set { }
        }

        public override int Update(float fElapseTime)
        {
            return 0;
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            return true;
        }
    }
}
