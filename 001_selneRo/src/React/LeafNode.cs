using System;
using UnityEngine;

namespace React
{
    /// <summary>
    /// Unity stores serialized enums as integers, so reordering members changes saved data.
    /// </summary>
    [Serializable]
    public enum MutationPolicy
    {
        MoveToTop,
        MoveToBottom
    }

    public enum NodeResult
    {
        Continue,
        Failure,
        Success,
        /// <summary>
        /// The spellings the behaviours use.
        /// </summary>
        Running = Continue,
        SUCCEED = Success,
        FAILED = Failure,
    }

    [Serializable]
    public enum ParallelPolicy
    {
        FailIfOneFails,
        SucceedIfOneSucceeds
    }
}
