/*
 * Parses a pick-up message of two ints: the picking actor's id comes first, then the dropped
 * actor's id. Invoke has an empty body, and ShouldInvoke always accepts.
 */
using System; 
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.UILogic;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpPickUpItemRev : AutoIReceriver<PvpPickUpItemRev>, IReceriver
    {
        int actorId;
        int dropActorId;

        public PvpPickUpItemRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                // Field order is fixed; swapping these two reads would store each id in the other
                // field.
                actorId = bev.ReadInt();
                dropActorId = bev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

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
