/*
 * Pool factory that takes a PlayerMoveState from the pool, initialises it with the animation name
 * and passes the speed rate to setParam before returning it.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class PlayerMoveStatePool : TPoolClass<PlayerMoveState>
    {
        public static PlayerMoveState AutoCreate(string strAnimName, float fSpeedRate)
        {
            PlayerMoveState state = TPoolClass<PlayerMoveState>.AutoCreate();
            state.Init(strAnimName);
            state.setParam(fSpeedRate);
            return state;
        }
    }
}
