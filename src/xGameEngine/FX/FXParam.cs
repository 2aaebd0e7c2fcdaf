using UnityEngine;
using xGameUtility;

namespace xGameEngine.FX
{
    /// <summary>
    /// How one effect is played: where (a transform to follow or a location), for whom, at what
    /// scale and quality. Taken from the pool with AutoCreate; the controller gives it back once
    /// the effect is playing.
    /// </summary>
    public class FXParam : IClear
    {
        /// <summary>
        /// Called with the effect object after it is attached to its parent.
        /// </summary>
        public delegate void OnAttachToParent(GameObject obj);

        public Transform targetTrans = null;
        public Transform rasierTrans = null;
        public Vector3 loc = Vector3.zero;
        public int iPlayerInstID = 0;
        public int iQuality = 0;
        public bool IsMian = false;
        public AudioSource audioSource = null;
        public float iScale = 1f;
        public int TargetType = 0;
        public int teamId = 0;
        public int skinId = 0;
        public float fAnimSpeed = 1f;
        public OnAttachToParent onAttachToParent = null;

        public static FXParam AutoCreate()
        {
            return TPoolClass<FXParam>.AutoCreate();
        }

        public void Clear()
        {
            targetTrans = null;
            rasierTrans = null;
            loc = Vector3.zero;
            iPlayerInstID = 0;
            iQuality = 0;
            IsMian = false;
            audioSource = null;
            iScale = 1f;
            TargetType = 0;
            teamId = 0;
            skinId = 0;
            fAnimSpeed = 1f;
            onAttachToParent = null;
        }
    }
}
