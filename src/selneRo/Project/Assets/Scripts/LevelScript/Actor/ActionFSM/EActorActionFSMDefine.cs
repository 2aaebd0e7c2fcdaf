/*
 * Names of Animator parameters used by actor actions.
 */
namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM
{
    public class EActorActionFSMDefine
    {
        public const string csStrAnimatorName_IsInBattle = "IsInBattle";
        public const string csStrAnimatorName_AnimState = "AnimationState";
    }
}
