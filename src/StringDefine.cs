/// <summary>
/// UI string ids.
/// </summary>
public static class StringDefine
{
    public const int REMOTE_FRIENDNOSPACE = 3310;
}
