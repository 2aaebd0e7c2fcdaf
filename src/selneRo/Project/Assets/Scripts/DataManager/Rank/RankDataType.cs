/*
 * Defines the event names RankDataManager raises and the argument type that tells listeners which
 * rank type changed.
 */
using System;
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.DataManager.Rank
{
    public class RankEvent
    {
        /// <summary>
        /// The string value differs from the constant's name, so listeners must subscribe through
        /// the constant.
        /// </summary>
        public const string RANK_LIST_UPDATE_EVENT    = "RANK_LIST_EVENT";
        public const string RANK_LIST_MYRANK_EVENT    = "RANK_LIST_MYRANK_EVENT";
    }

    public class RankEventArgs : EventArgs
    {
        public      RANK_TYPE_ENUM  mType;
    }

}
