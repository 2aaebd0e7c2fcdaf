/*
 * Pool for the dead state: AutoCreate takes an instance from the pool and initialises it with the
 * animation name before returning it.
 */
using System;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameUtility.Generic.Constant;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript;
using Object = UnityEngine.Object;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class CharactorDeadStatePool : TPoolClass<CharactorDeadState>
    {
        public static CharactorDeadState AutoCreate(String strAnimName)
        {
            // Init runs on every handout, so a recycled instance gets the name passed this time.
            CharactorDeadState res = CharactorDeadStatePool.AutoCreate();
            res.Init(strAnimName);
            return res;
        }
    }
}
