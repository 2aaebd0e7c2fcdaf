/*
 * Handles a server reply that carries no payload. Read consumes nothing and reports success.
 * Invoke raises the offline PvE report success event on the UI logic manager with a null argument.
 */
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.OffLinePveInfoReportRev
{
	internal class OffLinePveInfoReportRev : AutoIReceriver<OffLinePveInfoReportRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			return true;
		}

		public void Invoke()
		{
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOffLinePveInfoReportSuc, null);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
