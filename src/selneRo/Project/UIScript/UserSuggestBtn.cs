/*
 * Drives the user suggestion button. Its red point mirrors UserSuggestSystem.HasNewNotice through
 * a listener attached in Awake and removed in OnDestroy, so it keeps tracking while disabled. A
 * click switches the game to the USER_SUGGEST state.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others.UserSuggestSystem;

namespace selneRo.Project.UIScript
{
    public class UserSuggestBtn : MonoBehaviour
    {
        public GameObject objRedPoint;

        /// <summary>
        /// If a sibling XDataUserSuggestBtn component is present, copies its enabled state and red
        /// point reference before subscribing.
        /// </summary>
        void Awake()
        {
            var data = GetComponent<XDataUserSuggestBtn>();
            if (data != null)
            {
                enabled = data.enabled;
                objRedPoint = data.objRedPoint;
            }

            TSingleton<UserSuggestSystem>.GetInstance().HasNewNotice.AddListener(OnNewNoticeRedPointChanged);
        }

        void OnDestroy()
        {
            TSingleton<UserSuggestSystem>.GetInstance().HasNewNotice.RemoveListener(OnNewNoticeRedPointChanged);
        }

        void OnClick()
        {
            OnClickSuggest();
        }

        void OnClickSuggest()
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(Assets.Scripts.GameStates.GameState.USER_SUGGEST);
        }

        /// <summary>
        /// The red point is shown exactly while a new notice is pending, and is skipped when no red
        /// point object is assigned.
        /// </summary>
        void OnNewNoticeRedPointChanged(bool cur, bool last)
        {
            if (objRedPoint)
            {
                objRedPoint.SetActive(cur);
            }
        }
    }
}
