/*
 * Reacts to a boss-born notice that carries no payload. Invoke posts GodBossBorn to
 * BattleNoticeMgr, then raises the NotifyGodDragonBirth UI event with a null argument.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class GodBossBornRev : AutoIReceriver<GodBossBornRev>
    {
           /// <summary>
           /// This returns true without consuming any bytes from the stream.
           /// </summary>
           public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            BattleNoticeMgr.GetInstance().OnServerNotifyNotice(BattleNoticeDefine.DefineID.GodBossBorn);

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGodDragonBirth,null);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
