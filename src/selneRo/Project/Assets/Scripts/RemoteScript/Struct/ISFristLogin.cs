namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    /// <summary>
    /// The second member is an implicit 1, so the values are 0 for no and 1 for yes.
    /// </summary>
    public enum ISFristLogin
    {
        /// <summary>
        /// 不是第一次登陆
        /// </summary>
        NOFrist_Login=0,
        /// <summary>
        /// 是第一次登陆
        /// </summary>
        ISFrist_Login
    }
}
