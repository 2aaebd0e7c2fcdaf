namespace selneRo.Generic.Assets.Scripts.Protocol.Response
{
    /// <summary>
    /// Main-server (login main command) sub-commands the settings use: RS_CS_SET sends the user
    /// settings, which ReqUserSettingSend writes as the 30-frame limit flag and the quality.
    /// </summary>
    enum ENUM_RESPONSE
    {
        RS_CS_SET = 167,
    }
}
