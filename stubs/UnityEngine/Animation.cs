// Stand-in for Unity's (legacy) Animation (UnityEngine): holds clips and their states; Play / CrossFade record the playing
// clip, which runs for its length in game time. Nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        AnimationClip m_Clip;
        // the clip list (a view sets it as animations="a;b"), and the state names AddClip gave them (null: the clip's name)
        internal AnimationClip[] animations = new AnimationClip[0];
        internal string[] animationNames = new string[0];
        readonly List<AnimationState> m_States = new List<AnimationState>();

        // the default clip
        public AnimationClip clip
        {
            get { return m_Clip; }
            internal set { m_Clip = value; }
        }

        public AnimationState this[string name]
        {
            get
            {
                SyncStates();
                return m_States.Find(s => s.name == name);
            }
        }

        // the serialized clips (the default clip and the clip list) get their states on first use; a copy made by
        // Instantiate gets them from the same lists
        void SyncStates()
        {
            if ((object)m_Clip != null) AddState(m_Clip, m_Clip.name);
            for (int i = 0; i < animations.Length; i++)
            {
                string name = i < animationNames.Length && animationNames[i] != null ? animationNames[i] : (object)animations[i] != null ? animations[i].name : null;
                if (name != null) AddState(animations[i], name);
            }
        }

        AnimationState AddState(AnimationClip clip, string name)
        {
            AnimationState s = m_States.Find(x => x.name == name);
            if (s == null)
            {
                s = new AnimationState(clip, name);
                m_States.Add(s);
            }
            return s;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            SyncStates();
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(clip, newName));
            string[] names = new string[animations.Length + 1];
            Array.Copy(animationNames, names, Math.Min(animationNames.Length, animations.Length));
            names[animations.Length] = newName;
            Array.Resize(ref animations, animations.Length + 1);
            animations[animations.Length - 1] = clip;
            animationNames = names;
        }

        public int GetClipCount()
        {
            SyncStates();
            return m_States.Count;
        }

        public bool isPlaying
        {
            get
            {
                SyncStates();
                return m_States.Exists(s => s.enabled && !s.Finished);
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled && !s.Finished;
        }

        public bool Play() { return (object)m_Clip != null && Play(m_Clip.name); }

        // starts the clip from its beginning and stops the others
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in m_States)
            {
                if (s != target) s.enabled = false;
            }
            target.enabled = false;
            target.time = 0f;
            target.enabled = true;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        // no queue is kept: the clip starts at once
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return Play(animation) ? this[animation] : null;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s == null) return;
            s.enabled = false;
            s.time = 0f;
        }

        // nothing is posed
        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            SyncStates();
            return m_States.ToArray().GetEnumerator();
        }
    }
}
