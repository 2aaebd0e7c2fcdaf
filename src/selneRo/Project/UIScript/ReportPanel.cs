/********************************************************************
	created:	2013/07/24
	created:	24:7:2013   17:53
	file:		ReportPanel.cs
	
	purpose:	举报界面
*********************************************************************/

using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;
using selneRo.Project.Helper;
using xGameUtility;

namespace selneRo.Project.UIScript
{
	/// <summary>
	/// Report dialog offering up to MAX_REASON_COUNT reasons for reporting a character. Clicking a
	/// reason sends a BattleReportParam through UILogicManager, notifies OnReportCallback with the
	/// character id and hides the panel.
	/// </summary>
	public class ReportPanel : NGUIBasePanel
	{
        public const int MAX_REASON_COUNT = 3;
        public const int REASON_DATA_COUNT = 2;

		private UILabel[] mReasonLabelArray = new UILabel[MAX_REASON_COUNT];
		private GameObject[] mReasonObjArray = new GameObject[MAX_REASON_COUNT];
        /// <summary>
        /// One row per reason: column 0 is the UI string id for its text, and column 1 is the
        /// reason id sent with the report.
        /// </summary>
        private int[,] mReasonArray = new int[MAX_REASON_COUNT, REASON_DATA_COUNT];

		public delegate void ReportDelegateHandler(int charId);
        public event ReportDelegateHandler OnReportCallback;

        private int mCharId = 0;

		protected override void Awake()
		{
			base.Awake();
			Init();
		}
		
		public void Show(int CharId)
		{
            // mCharId must be set before the dialog opens, since OnClickReason reports whichever
            // id it holds.
            mCharId = CharId;
			base.Show ();
            ShowReportReason();
		}
		
		public override bool Hide()
		{
			return base.Hide();
			
		}

        #region 初始化
        private void Init()
        {
            _InitComponent();

            InitReasonDataArray();
        }
		
		private void _InitComponent()
		{
			Transform ts = this.transform;
            
            //返回
            Transform tReturn = ts.Find("Bottom/Button_Return");
			if (tReturn != null)
			{
                UIEventListener.Get(tReturn.gameObject).onClick = this.OnClickReturn;
			}

            //construct reasons
            Transform tReason = ts.Find("Center");
            if(tReason != null)
            {
                InitReasonComponentArray(tReason);
            }

            // Registers this panel with BattleEndPanel through InitReportEvent, if that panel
            // exists during Awake.
            BattleEndPanel panel = PlayerUIManager.UIManager.Instance.GetPanelWithType<BattleEndPanel>();
            if (panel != null)
            {
                panel.InitReportEvent(this);
            }
		}
        private void InitReasonDataArray()
        {
            for (int index = 0, count = MAX_REASON_COUNT; index < count; ++index)
            {
                // Reason data is requested from UILuaManager with 1-based ids while the array is
                // 0-based, so slot 0 holds id 1.
                int id = index + 1;
                int nText = 0;
                int nReasonID = 0;
                TSingleton<UILuaManager>.GetInstance().GetReportReason(id, out nText, out nReasonID);
                mReasonArray[index, 0] = nText;
                mReasonArray[index, 1] = nReasonID;
            }
        }
        private void InitReasonComponentArray(Transform parent)
        {
            if (parent == null)
            {
                Debug.LogError("The Parent Transform is Null!");

                return;
            }
            for (int i = 0, count = parent.childCount; i < count; ++i)
            {
                // Only the first three children of Center become reason buttons; any further
                // children get no handler.
                if (i >= MAX_REASON_COUNT)
                {
                    break;
                }
                Transform tReasonChild = parent.GetChild(i);
                if (tReasonChild != null)
                {
                    UIEventListener.Get(tReasonChild.gameObject).onClick = this.OnClickReason;
                    mReasonObjArray[i] = tReasonChild.gameObject;
                    UILabel content = tReasonChild.Find("Label").GetComponent<UILabel>();
                    if (content != null)
                    {
                        mReasonLabelArray[i] = content;
                    }
                }
            }
        }
		#endregion

        #region 显示举报原因
        private void ShowReportReason()
        {
            for (int i = 0, count = mReasonLabelArray.Length; i < count; ++i)
            {
                // mReasonArray.Length counts all 6 elements of the 3×2 array, so this check does
                // not stop the loop before all 3 labels are filled.
                if (i >= this.mReasonArray.Length)
                {
                    break;
                }
                int nStringID = this.mReasonArray[i, 0];
                if (mReasonLabelArray[i] != null)
                {
                    this.mReasonLabelArray[i].text = UIStringHelper.GetUIStringInfo(nStringID);
                }
            }
        }
        private void OnClickReason(GameObject go)
        {
            // GetReasonID returns -1 for an object not in mReasonObjArray. The result is narrowed
            // to short for the param.
            int reasonID = GetReasonID(go);
            BattleReportParam param = new BattleReportParam();
            param.CharID = mCharId;
            param.Reason = (short)reasonID;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_BattleEnd_Report,
                param);
            if (OnReportCallback != null)
            {
                OnReportCallback(mCharId);
            }
            // Hides only after the event and the callback, so their handlers run while the panel
            // is still shown.
            this.Hide();
        }
        private int GetReasonID(GameObject go)
        {
            if (go != null)
            {
                for (int i = 0, count = mReasonObjArray.Length; i < count; ++i)
                {
                    if (go == mReasonObjArray[i])
                    {
                        return mReasonArray[i, 1];
                    }
                }
            }
            return -1;
        }
		#endregion
		
		private void OnClickReturn(GameObject go)
		{
            this.Hide();
		}
	}
}
