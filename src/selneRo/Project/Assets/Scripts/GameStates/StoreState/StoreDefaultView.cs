/*
 * The default store tab state, with Index fixed at 0. FixedUpdate does nothing and Update always
 * returns 0. OnEnter succeeds only when StoreBaseStateView.OnEnter does, and that always returns
 * true.
 */
using System;
using UnityEngine;

using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameStates;

using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.GameStates.StoreState;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StoreDefaultView : StoreBaseStateView
    {
        public override void FixedUpdate(float fElapseTime)
        {
           
        }

        public override int Index
        {
            get { return 0; }
            // Writes to Index are discarded, so the getter always reports 0.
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
