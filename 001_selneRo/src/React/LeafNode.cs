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
        Success
    }

    [Serializable]
    public enum ParallelPolicy
    {
        FailIfOneFails,
        SucceedIfOneSucceeds
    }
}
