using System;

namespace xGameData.Animation
{
    /// <summary>
    /// One key of a clip: at KeyPercent of the clip (0..1) it fires with KeyAction (a logic
    /// action, an audio id or an effect id, by KeyType).
    /// </summary>
    [Serializable]
    public class AnimationKeyInfo
    {
        public string AnimationName = string.Empty;
        public float KeyPercent;
        public AnimationKeyDefine.KeyType KeyType;
        public int KeyAction;
    }
}
