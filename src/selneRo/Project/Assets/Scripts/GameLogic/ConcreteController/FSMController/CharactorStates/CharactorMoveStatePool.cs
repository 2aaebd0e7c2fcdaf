/*
 * Provides a pooled factory for CharactorMoveState: it takes an instance from the shared pool and
 * applies the animation name and speed rate before handing it back.
 */
using UnityEngine;

using xGameUtility;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EventController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
	public class CharactorMoveStatePool : TPoolClass<CharactorMoveState>
    {
        public static CharactorMoveState AutoCreate(string strAnimName, float fSpeedRate)
        {
            CharactorMoveState state = TPoolClass<CharactorMoveState>.AutoCreate();
            // SetParam runs on every AutoCreate, including when the pool returns an instance that
            // was used before.
            state.SetParam(strAnimName, fSpeedRate);
            return state;
        }
    }
}
