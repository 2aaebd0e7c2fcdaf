/*
 * Carries an AI object's state, type, role and target from a server order; Clear zeroes every
 * field so a reused instance starts blank.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Server order for an AI object: its state and target.
    /// </summary>
    public class AIObjectTargetEvent : TEventArgs<AIObjectTargetEvent>, IClear
    {
        public int iRaiserID;
        public int iTargetID;
        public int iAIRoleID;
        public int iAIState;
        public int iAIType;
        /// <summary>
        /// The target coordinates are floats despite the i prefix; Clear resets them to 0f.
        /// </summary>
        public float iTargetx;
        public float iTargetz;

        public AIObjectTargetEvent() { }

        public void Clear()
        {
            iRaiserID = 0;
            iTargetID = 0;
            iAIRoleID = 0;
            iAIState = 0;
            iAIType = 0;
            iTargetx = 0f;
            iTargetz = 0f;
        }
    }
}
