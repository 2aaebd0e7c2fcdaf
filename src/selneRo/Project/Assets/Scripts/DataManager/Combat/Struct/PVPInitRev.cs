/*
 * Receiver with an empty payload and no effect: Read takes nothing and succeeds, Invoke does
 * nothing, and ShouldInvoke always accepts.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;
namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PVPInitRev : AutoIReceriver<PVPInitRev>, IReceriver
    {
        public PVPInitRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
