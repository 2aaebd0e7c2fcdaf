namespace xGameData.Animation
{
    /// <summary>
    /// Definitions of animation keys: what a key does when its clip reaches it.
    /// </summary>
    public class AnimationKeyDefine
    {
        /// <summary>
        /// Common keys are the logic moments of a clip (an attack landing); the others play a
        /// sound, play an effect, or call the skill's script.
        /// </summary>
        public enum KeyType
        {
            AnimKeyType_Common = 0,
            AnimKeyType_Audio = 1,
            AnimKeyType_Effect = 2,
            AnimKeyType_Lua = 3,

            EVENT = AnimKeyType_Common,
            KT_LOGIC = AnimKeyType_Common,
            KT_MAGIC = AnimKeyType_Common,
            EKT_FRAGMENT = AnimKeyType_Common,
            AUDIO = AnimKeyType_Audio,
            SOUND = AnimKeyType_Audio,
            KT_AUDIO = AnimKeyType_Audio,
            KT_SOUND = AnimKeyType_Audio,
            EKT_SOUND = AnimKeyType_Audio,
            EFFECT = AnimKeyType_Effect,
            KT_EFFECT = AnimKeyType_Effect,
            KT_FX3D = AnimKeyType_Effect,
            EKT_EFFECT = AnimKeyType_Effect,
            Lua = AnimKeyType_Lua,
            KT_LUA = AnimKeyType_Lua,
            EKT_LUA_EVENT = AnimKeyType_Lua,
        }

        /// <summary>
        /// KeyAction values of a common key.
        /// </summary>
        public enum KeyLogicAction
        {
            KLA_ATTACK_SUCCESS = 1,
            KLA_ATTACK_COMPLETE = 2,
        }
    }
}
