/*
 * Takes a NetMoveController from the shared pool and runs Init on it before returning it, so each
 * instance handed out starts with the given animation name and speed rate.
 */
using xGameUtility;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Pool factory for NetMoveController; Init sets the animation name and rate on every reuse.
    /// </summary>
    class NetMoveControllerPool : TPoolClass<NetMoveController>
    {
        public static NetMoveController AutoCreate(string animName, float fRate)
        {
            NetMoveController instance = TPoolClass<NetMoveController>.AutoCreate();
            // This must run before Context is assigned, because the Context setter computes speed
            // from the rate set here. For example, 350 with a rate of 0.8 gives 2.8 units per
            // second.
            instance.Init(animName, fRate);
            return instance;
        }
    }
}
