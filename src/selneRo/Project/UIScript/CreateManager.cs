namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Choices made on the create-master screen that outlive the panel.
    /// </summary>
    public static class CreateManager
    {
        /// <summary>
        /// The head icon picked for the master.
        /// </summary>
        public static int iconIndex;
    }
}
