/*
 * Fog input for one source: a player flag, a radius, an actor, an AI object ID, and whether height
 * is ignored.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    public struct FogClientParam
    {
        public bool Player;
        public int Radius;
        public DynamicCharactor Actor;
        public int AIObjectId;
        public bool IgnoreHeight;
    }
}
