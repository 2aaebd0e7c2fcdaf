namespace selneRo.Project.UIScript
{
    /// <summary>
    /// UI string ids.
    /// </summary>
    public static class StringResource
    {
        public const int UIHelper_String239 = 239;
    }
}
