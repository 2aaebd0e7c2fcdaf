using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using selneRo.GameLogic.UIDataModel;

namespace selneRo.GameLogic.UIController
{
    /// <summary>
    /// 天梯匹配 控制器
    /// </summary>
    public class Pvp_1v1Match_Controller : MonoBehaviour
    {
        private static Pvp_1v1Match_Controller _instance;

        #region Public Property
        /// <summary>
        /// Logs an error and returns null until Awake has run on some instance.
        /// </summary>
        public static Pvp_1v1Match_Controller Instance
        {
            get
            {
                if (_instance == null)
                {
                    DevDebug.LogError("Pvp_1v1Match_Controller : Can not get instance. ");
                }

                return _instance;
            }
        }
        #endregion

        #region Public Function

        /// <summary>
        /// StartCount runs from Awake, so the wait time is reset whenever an instance wakes.
        /// </summary>
        public Pvp_1v1Match_Controller()
        {
        }

        private void Awake()
        {
            // Only the first instance to wake becomes the singleton; later ones are never stored.
            if (_instance == null)
            {
                _instance = this;
            }

            StartCount();
        }
        #endregion

        #region Private Function
        /// <summary>
        /// 开始计时
        /// </summary>
        private void StartCount()
        {
            Pvp_1v1Match_Model.Instance.CurWaitTime = 0;
            // Started by name, so StopCount has to stop it by the same string.
            StartCoroutine("_StartCount");
        }

        /// <summary>
        /// 停止计时
        /// </summary>
        private void StopCount()
        {
            StopCoroutine("_StartCount");
        }
        #endregion

        #region Private Co-Function
        /// <summary>
        /// Waits one second and adds one, repeating until stopped; the counter moves every
        /// second.
        /// </summary>
        private IEnumerator _StartCount()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f);

                Pvp_1v1Match_Model.Instance.CurWaitTime += 1;

                print("CurWaitTime = " + Pvp_1v1Match_Model.Instance.CurWaitTime);
            }
        }
        #endregion
    }
}
