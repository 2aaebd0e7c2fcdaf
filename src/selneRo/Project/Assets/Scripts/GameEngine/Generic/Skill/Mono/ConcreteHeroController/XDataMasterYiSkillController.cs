using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController
{
    /// <summary>
    /// Inspector values of MasterYiSkillController, copied onto it in MasterYiSkillController.Awake when this component is present.
    /// </summary>
    public class XDataMasterYiSkillController : MonoBehaviour
    {
        public float m_speed;
        public int m_targetnum;
        public float m_Distance;
        public int m_Skillindex;
    }
}
