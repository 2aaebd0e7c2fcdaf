/*
 * Keeps its own record of the current clip (name, loop flag, ended flag, last sampled percent)
 * beside Unity's Animation, and Update compares the percent sampled each frame with the previous
 * one to fire the keys lying in between. Play and CrossFade reset that record through _Start
 * before starting the clip, while Stop and ResetNull clear it. Play, CrossFade, Stop and
 * SetAnimationSpeed are each repeated on the children added with InitChildAnim. Callbacks are
 * multicast delegates stored per clip name, so several listeners can share one clip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using xGameData.Animation;

namespace xGameEngine.GameObjectController.AnimationController
{
    /// <summary>
    /// Drives the Animation of a model and fires its animation keys: each frame the playing clip's
    /// keys whose KeyPercent has been reached are handed to the callbacks registered for that
    /// clip, and when the clip ends its end callbacks run. Child controllers (weapons) play what
    /// this one plays.
    /// </summary>
    public class BasicAnimationController : MonoBehaviour
    {
        // The keys of the model's clips.
        public List<AnimationKeyInfo> m_listKeys = new List<AnimationKeyInfo>();

        private Animation m_animation = null;
        /// <summary>
        /// Keyed by clip name; each value is the combined delegate of every listener for that clip.
        /// </summary>
        private Dictionary<string, UnityAction<AnimationKeyInfo>> m_dicKeyEvents = new Dictionary<string, UnityAction<AnimationKeyInfo>>();
        private Dictionary<string, UnityAction<string>> m_dicEndEvents = new Dictionary<string, UnityAction<string>>();
        private List<BasicAnimationController> m_listChild = new List<BasicAnimationController>();

        private string m_curName = null;
        private bool m_bLoop = false;
        private bool m_bEnded = false;
        /// <summary>
        /// -1 rather than 0, so a key at KeyPercent 0 still passes the KeyPercent &gt; from test on
        /// the first frame.
        /// </summary>
        private float m_fLastPercent = -1f;

        private Animation Anim
        {
            get
            {
                // Looks on this object, then on its children; while none is found, the search runs
                // again on each access.
                if (m_animation == null)
                {
                    m_animation = GetComponent<Animation>();
                    if (m_animation == null)
                    {
                        m_animation = GetComponentInChildren<Animation>();
                    }
                }
                return m_animation;
            }
        }

        public bool HasAnimation(string name)
        {
            // Unity's indexer gives null for a clip the Animation lacks.
            return Anim != null && !string.IsNullOrEmpty(name) && Anim[name] != null;
        }

        public AnimationState GetAnimationState(string name)
        {
            return HasAnimation(name) ? Anim[name] : null;
        }

        public float GetAnimationLength(string name)
        {
            AnimationState state = GetAnimationState(name);
            return state != null ? state.length : 0f;
        }

        public float GetAnimationSpeed(string name)
        {
            AnimationState state = GetAnimationState(name);
            return state != null ? state.speed : 1f;
        }

        public void SetAnimationSpeed(string name, float speed)
        {
            AnimationState state = GetAnimationState(name);
            if (state != null)
            {
                state.speed = speed;
            }
            // Children are set even when this model lacks the clip.
            for (int i = 0; i < m_listChild.Count; i++)
            {
                m_listChild[i].SetAnimationSpeed(name, speed);
            }
        }

        // Whether the model animates when not seen; with no renderer every model is animated.
        public void SetCullingType(AnimationCullingType type)
        {
        }

        /// <summary>
        /// Starts the clip from its beginning; a looping clip starts over each time it ends.
        /// </summary>
        public void Play(string name, bool bLoop = false)
        {
            // State is reset even when the clip does not exist: with no AnimationState,
            // _CurPercent reports 1, so the next Update fires every key of that name and the end
            // callbacks together, as if the clip had played through.
            _Start(name, bLoop);
            if (Anim != null && HasAnimation(name))
            {
                Anim.Play(name);
            }
            for (int i = 0; i < m_listChild.Count; i++)
            {
                m_listChild[i].Play(name, bLoop);
            }
        }

        public void CrossFade(string name)
        {
            CrossFade(name, 0.3f);
        }

        public void CrossFade(string name, float fadeLength)
        {
            // A cross-faded clip is never looped.
            _Start(name, false);
            if (Anim != null && HasAnimation(name))
            {
                Anim.CrossFade(name, fadeLength);
            }
            for (int i = 0; i < m_listChild.Count; i++)
            {
                m_listChild[i].CrossFade(name, fadeLength);
            }
        }

        public void Stop()
        {
            if (Anim != null)
            {
                Anim.Stop();
            }
            // Clearing the name is what halts Update's key and end processing; no end callback
            // runs for a stopped clip.
            m_curName = null;
            for (int i = 0; i < m_listChild.Count; i++)
            {
                m_listChild[i].Stop();
            }
        }

        /// <summary>
        /// Forgets the current clip, so the next Play or CrossFade starts fresh.
        /// </summary>
        public void ResetNull()
        {
            // Unlike Stop, the Animation itself keeps playing.
            m_curName = null;
            m_bEnded = false;
            m_fLastPercent = -1f;
        }

        public bool IsPlaying(string name)
        {
            // True for the current clip until Update marks it ended; IsWillPlaying stays true
            // after that.
            return name != null && name == m_curName && !m_bEnded;
        }

        /// <summary>
        /// Whether name is the clip this controller is playing or about to play.
        /// </summary>
        public bool IsWillPlaying(string name)
        {
            return name != null && name == m_curName;
        }

        public bool IsLoop(string name)
        {
            return name != null && name == m_curName && m_bLoop;
        }

        public float CurNormlizedTime()
        {
            return _CurPercent();
        }

        public float CurTime()
        {
            // With no current clip, GetAnimationState gets null, so this returns 0.
            AnimationState state = GetAnimationState(m_curName);
            return state != null ? state.time : 0f;
        }

        public void Enable(bool bEnable)
        {
            // A disabled component gets no Update, so no keys or end callbacks fire in the
            // meantime.
            enabled = bEnable;
            if (Anim != null)
            {
                Anim.enabled = bEnable;
            }
        }

        public void InitChildAnim(BasicAnimationController child)
        {
            // Guards against adding itself and against duplicates, which would make a child play
            // twice.
            if (child != null && child != this && !m_listChild.Contains(child))
            {
                m_listChild.Add(child);
            }
        }

        public void RegisterKeyEvent(string name, UnityAction<AnimationKeyInfo> callback)
        {
            UnityAction<AnimationKeyInfo> cur;
            m_dicKeyEvents.TryGetValue(name, out cur);
            // TryGetValue leaves cur null for a new name, and null plus a delegate is that
            // delegate.
            m_dicKeyEvents[name] = cur + callback;
        }

        public void UnregisterKeyEvent(string name, UnityAction<AnimationKeyInfo> callback)
        {
            UnityAction<AnimationKeyInfo> cur;
            if (m_dicKeyEvents.TryGetValue(name, out cur))
            {
                cur -= callback;
                if (cur == null)
                {
                    // Removing the emptied entry lets _FireKeys return early for that clip.
                    m_dicKeyEvents.Remove(name);
                }
                else
                {
                    m_dicKeyEvents[name] = cur;
                }
            }
        }

        public void RegisterKeyEndEvent(string name, UnityAction<string> callback)
        {
            UnityAction<string> cur;
            m_dicEndEvents.TryGetValue(name, out cur);
            m_dicEndEvents[name] = cur + callback;
        }

        public void UnregisterKeyEndEvent(string name, UnityAction<string> callback)
        {
            UnityAction<string> cur;
            if (m_dicEndEvents.TryGetValue(name, out cur))
            {
                cur -= callback;
                if (cur == null)
                {
                    m_dicEndEvents.Remove(name);
                }
                else
                {
                    m_dicEndEvents[name] = cur;
                }
            }
        }

        public void ClearAllCallbacks()
        {
            m_dicKeyEvents.Clear();
            m_dicEndEvents.Clear();
        }

        private void Update()
        {
            if (m_curName == null || m_bEnded)
            {
                return;
            }
            // Held in a local because a key callback may start another clip and change m_curName.
            string name = m_curName;
            float percent = _CurPercent();
            // Fires keys in (last, current]; e.g. last 0.4 and now 0.55 fires a key at 0.5 but not
            // one at 0.4, which fired on the earlier frame.
            _FireKeys(name, m_fLastPercent, percent);
            m_fLastPercent = percent;
            // Either the clip is not at its end yet, or a key callback switched clips, in which
            // case end handling for the old clip is skipped.
            if (percent < 1f || name != m_curName)
            {
                return;
            }
            AnimationState state = GetAnimationState(name);
            if (m_bLoop && state != null && state.length > 0f)
            {
                // Rewinding and setting the last percent back to -1 lets every key fire again in
                // the next cycle; the end callbacks also run at the end of each cycle.
                state.time = 0f;
                m_fLastPercent = -1f;
            }
            else
            {
                // A non-looping clip, or a looping one with no length, ends here, which stops
                // further Update work until a new clip starts.
                m_bEnded = true;
            }
            UnityAction<string> end;
            if (m_dicEndEvents.TryGetValue(name, out end) && end != null)
            {
                // Runs after the state is updated, so the callback can Play the next clip without
                // that clip being marked ended.
                end(name);
            }
        }

        private void _Start(string name, bool bLoop)
        {
            m_curName = name;
            m_bLoop = bLoop;
            m_bEnded = false;
            m_fLastPercent = -1f;
        }

        // A clip without length (or without a state) counts as played through.
        private float _CurPercent()
        {
            AnimationState state = GetAnimationState(m_curName);
            if (state == null || state.length <= 0f)
            {
                return m_curName != null ? 1f : 0f;
            }
            // normalizedTime can pass 1, as with a looping wrap mode, so clamping lets the end
            // check reach exactly 1.
            return Mathf.Clamp(state.normalizedTime, 0f, 1f);
        }

        private void _FireKeys(string name, float from, float to)
        {
            UnityAction<AnimationKeyInfo> callback;
            if (!m_dicKeyEvents.TryGetValue(name, out callback) || callback == null)
            {
                return;
            }
            for (int i = 0; i < m_listKeys.Count; i++)
            {
                AnimationKeyInfo key = m_listKeys[i];
                // All keys of the model are scanned and filtered by clip name; the interval is
                // open at from and closed at to.
                if (key.AnimationName == name && key.KeyPercent > from && key.KeyPercent <= to)
                {
                    callback(key);
                }
            }
        }
    }
}
