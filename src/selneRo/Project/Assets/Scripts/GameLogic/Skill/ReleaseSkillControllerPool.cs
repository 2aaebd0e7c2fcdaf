/*
 * Provides ReleaseSkillController instances through the inherited pool's AutoCreate, running Init
 * on each one before it is returned.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill
{
    using xGameUtility;

    public class ReleaseSkillControllerPool : TPoolClass<ReleaseSkillController> 
    {
        public ReleaseSkillControllerPool () {
            
        }

        public static ReleaseSkillController AutoCreate(int index)
        {
            ReleaseSkillController target = AutoCreate();
            // Init runs here rather than in the caller, so every controller obtained through this
            // overload arrives initialized.
            target.Init();
            return target;
        }
    }
}
