/*
 * Holds the ladder-matching wait times in seconds as one lazily created shared instance.
 * Pvp_1v1Match_Controller resets CurWaitTime to zero on Awake and then adds one each second.
 */
namespace selneRo.GameLogic.UIDataModel
{
    /// <summary>
    /// 天梯匹配 数据模型
    /// </summary>
    public class Pvp_1v1Match_Model
    {
        private static Pvp_1v1Match_Model _instance;

        //预计等待时间，单位：秒
        private int _predictWaitTime;
        //当前已等待时间，单位：秒
        private int _curWaitTime;

        public Pvp_1v1Match_Model() { }


        #region Public Property
        public static Pvp_1v1Match_Model Instance
        {
            get
            {
                // The instance is created on first access, but the public constructor still lets
                // other code make separate instances that Instance never returns.
                if (_instance == null)
                {
                    _instance = new Pvp_1v1Match_Model();
                }

                return _instance;
            }
        }

        /// <summary>
        /// 预计等待时间，单位：秒
        /// </summary>
        public int PredictWaitTime
        {
            get { return _predictWaitTime; }
        }

        /// <summary>
        /// 当前已等待时间，单位：秒
        /// </summary>
        public int CurWaitTime
        {
            get { return _curWaitTime; }
            set { _curWaitTime = value; }
        }
        #endregion
    }
}
