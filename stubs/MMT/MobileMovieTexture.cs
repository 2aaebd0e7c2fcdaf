// Stand-in for the native movie player plug-in Mobile Movie Texture (MMT.MobileMovieTexture): this desktop has no movie decoder.
using UnityEngine;

namespace MMT
{
    /// <summary>
    /// With no decoder there is no picture to play: the movie never plays (IsPlaying false,
    /// PlayPosition 0) and ends on its first frame, telling onFinished.
    /// </summary>
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);

        public event OnFinished onFinished;

        bool mFinished;

        public bool IsPlaying
        {
            get { return false; }
        }

        /// <summary>Seconds played.</summary>
        public double PlayPosition
        {
            get { return 0d; }
        }

        void Update()
        {
            if (!mFinished)
            {
                mFinished = true;
                if (onFinished != null)
                {
                    onFinished(this);
                }
            }
        }
    }
}
