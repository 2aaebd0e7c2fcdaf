namespace selneRo.GameLogic.ConfigFile
{
    /// <summary>
    /// Type of an activity config whose picture is fetched over HTTP.
    /// </summary>
    public enum AC_TYPE
    {
        AC_TYPE_HTTP_TEXTURE = 1,
    }
}
