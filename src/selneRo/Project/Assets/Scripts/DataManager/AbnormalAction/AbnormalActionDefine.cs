/*
 * Declares the enums used by the abnormal-action table: the interrupt kinds that index each row's
 * byte table, the reaction kinds stored in that table, and a shorter list of abnormal states.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.AbnormalAction
{
    class AbnormalActionDefine
    {
        /// <summary>
        /// Values run from 0 to 23 in order and must stay aligned with the slot indices filled in
        /// AbnormalActionData.Init; AIT_MAX (24) is the array length.
        /// </summary>
        public enum AInterruptType
        {
            AIT_NONE = 0,
            AIT_DIZZY,
            AIT_TWINE,
            AIT_UNMOVEABLE,
            AIT_FREEZE,
            AIT_LETHARGY,
            AIT_TERRIFY,
            AIT_FOSSLIZE,
            AIT_SILENCE,
            AIT_HITBACK,
            AIT_HITFLY,
            AIT_HITDOWN,
            AIT_ICEBOX,
            AIT_CHANGE,
            AIT_SPRINT,
            AIT_CATCH,
            AIT_GETHIT,
            AIT_ROTATE,
            AIT_TELEDANAGE,
            AIT_HURT,
            AIT_HIT,
            AIT_RELIVE,
            AIT_USE_SKILL,
            AIT_DEATH,
            AIT_MAX,
        };

        /// <summary>
        /// Config bytes are cast straight to this type, so 0 to 2 are the three reactions and 3
        /// (ABNORMAL_NONE) is the value for reset or out-of-range slots.
        /// </summary>
        public enum AbnormalActionType
        {
            ABNORMAL_MUTEX = 0, //互斥
            ABNORMAL_REPLACE,   //顶替
            ABNORMAL_OVERLAY,   //叠加
            ABNORMAL_NONE
        };

        /// <summary>
        /// Shares numbering with AInterruptType up to 18 (ABL_TELEDANAGE), and ABL_MAX is 19.
        /// </summary>
        public enum AbnormalType
        {
            ABL_NONE = 0,
            ABL_DIZZY,
            ABL_TWINE,
            ABL_UNMOVEABLE,
            ABL_FREEZE,
            ABL_LETHARGY,
            ABL_TERRIFY,
            ABL_FOSSLIZE,
            ABL_SILENCE,
            ABL_HITBACK,
            ABL_HITFLY,
            ABL_HITDOWN,
            ABL_ICEBOX,
            ABL_CHANGE,
            ABL_SPRINT,
            ABL_CATCH,
            ABL_GETHIT,
            ABL_ROTATE,
            ABL_TELEDANAGE,
            ABL_MAX,
        };
    }
}
