/*
 * Holds the effect quality setting. InitSetter sets it to GOOD, and only then does Inited become
 * true, so Inited tells whether the defaults have been applied.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.GameLogic.Setter
{
    public class SetterManager : TSingleton<SetterManager>, System.IDisposable
    {
        private bool m_bInited;
        public SetterManager()
        {
        }

        public void InitSetter()
        {
            //default setter init
            EffectQualitySetter = EffectQuality.GOOD;
            m_bInited = true;
        }

        public void Dispose()
        {
        }

        public EffectQuality EffectQualitySetter { get; set; }

        public bool Inited
        {
            get
            {
                return m_bInited;
            }
        }
    }

}
