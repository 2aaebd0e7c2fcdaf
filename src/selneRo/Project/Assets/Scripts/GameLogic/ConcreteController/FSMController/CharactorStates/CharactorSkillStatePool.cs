/*
 * Pool for skill states whose AutoCreate takes a pooled instance and applies the given skill index
 * through SetParam before returning it.
 */
using UnityEngine;

using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class CharactorSkillStatePool : TPoolClass<CharactorSkillState>
    {
        /// <summary>
        /// Callers receive the instance already configured and are expected to return it through
        /// the pool when done.
        /// </summary>
        public static CharactorSkillState AutoCreate(int iSkillIndex)
        {
            CharactorSkillState ret = TPoolClass<CharactorSkillState>.AutoCreate();
            ret.SetParam(iSkillIndex);
            return ret;
        }
    }
}
