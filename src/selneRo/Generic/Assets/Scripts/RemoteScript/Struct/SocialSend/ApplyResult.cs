/*
 * Reply codes for an application, agree 1 and refuse 2; zero, the default, names no member.
 */
using selneRo.GameLogic.Others.UserSuggestSystem;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    /// <summary>
    /// 申请结果
    /// </summary>
    public enum ApplyResult
    {
        Agree = 1,                  //同意
        Refuse = 2,                 //拒绝
    }   
}
