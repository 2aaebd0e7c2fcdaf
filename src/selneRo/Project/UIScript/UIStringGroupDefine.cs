namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Ids in the UIString table of the texts shared by message boxes.
    /// </summary>
    public class UIStringGroupDefine
    {
        // default text of the OK button
        public const int MESSAGEOKIDENTIFYID = 5001;
        // default text of the Cancel button
        public const int MESSAGECANCELIDENTIFYID = 5002;
    }
}
