/*
 * Pool for NearEventFSMController: AutoCreate takes an instance from TPoolClass and, if asked,
 * runs its Init before returning it.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    public class NearEventFSMControllerPool : TPoolClass<NearEventFSMController>
    {
        /// <summary>
        /// Pass false to get the pooled controller back without running Init.
        /// </summary>
        public static NearEventFSMController AutoCreate(bool bInit)
        {
            NearEventFSMController pController = TPoolClass<NearEventFSMController>.AutoCreate();
            if (bInit)
            {
                pController.Init();
            }
            return pController;
        }
    }
}
