/*
 * Holds an id and an attributteNum value as a pair.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    public struct ActorAttributeInfo
    {
        public int id;
        public int attributteNum;
    }
}
