/*
 * Declares an empty Unity component with no fields or behaviour.
 */
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono
{
    public class SkillBehaviourManager : UnityEngine.MonoBehaviour
    {
    }
}
