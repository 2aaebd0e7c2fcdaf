namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Channel types of the third-party platforms that keep the rank text.
    /// </summary>
    public enum ThirdPtfPlatform
    {
        BaiDu = 1101,
        Pptv = 1009,
    }
}
