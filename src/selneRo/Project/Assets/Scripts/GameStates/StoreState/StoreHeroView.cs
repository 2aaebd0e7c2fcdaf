/*
 * The hero store tab state, with Index fixed at 1 and writes to it discarded. FixedUpdate is empty
 * and Update returns 0. OnEnter returns the base OnEnter result, which is true.
 */
using System;

using selneRo.GameLogic.GameStates;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StoreHeroView : StoreBaseStateView
    {
        public override void FixedUpdate(float fElapseTime)
        {
            
        }

        public override int Index
        {
            get { return 1; }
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
