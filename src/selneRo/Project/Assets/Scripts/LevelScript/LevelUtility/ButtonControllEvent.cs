using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Payload of ELE_ACTOR_BUTTONINPUT_CONTEOLL: a scripted press on a battle skill button (the
    /// tutorial and behaviour nodes drive the buttons with it).
    /// </summary>
    public class ButtonControllEvent : TEventArgs<ButtonControllEvent>, IClear
    {
        /// <summary>
        /// Index of the skill button.
        /// </summary>
        public int SkillIndex;
        public string ObjName;
        /// <summary>
        /// What is done with the button; SkillButtonOperate reads 0 to 4.
        /// </summary>
        public int OperationType;
        /// <summary>
        /// Drag direction in degrees for the aiming operations.
        /// </summary>
        public int Angle;

        public ButtonControllEvent() { }

        public void Clear()
        {
            SkillIndex = 0;
            ObjName = string.Empty;
            OperationType = 0;
            Angle = 0;
        }
    }
}
