/*
 * Holds reference-counted creation parameters for AI objects, kept in a pool. AddRef and
 * ReleaseRef count users, and the release that brings the count to exactly zero returns the object
 * to the pool. Clear resets the skill parameter and group count for reuse.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.AIObject
{
    class AIAddToSceneParamPool : TRefPoolClass<AIAddToSceneParam>
    {
        public AIAddToSceneParamPool() : base()
        {

        }
    }

    /// <summary>
    /// AI创建参数类
    /// </summary>
    public class AIAddToSceneParam : IClear, IRefCount
    {
        public SkillParam skillParam;
        protected int nRef =0;
        /// <summary>
        /// Defaults to 1, and Clear restores that value.
        /// </summary>
        public int GroupMemberCount = 1;
        public AIAddToSceneParam()
        {
        }

        public int CountRef()
        {
            return nRef;
        }
        public void AddRef()
        {
            nRef += 1;
        }
        /// <summary>
        /// E.g. two AddRef calls give 2, and the second ReleaseRef recycles. A release from 0 goes
        /// to −1 and does not recycle.
        /// </summary>
        public virtual void ReleaseRef()
        {
            nRef -= 1;
            if (0 == nRef)
            {
                // Recycled into TPoolClass<AIAddToSceneParam> whatever the runtime type, including
                // AIParamPvp.
                TPoolClass<AIAddToSceneParam>.Recycle(this);
            }
        }
        /// <summary>
        /// nRef is not cleared here, and neither are AIParamPvp's lifetime and rankey.
        /// </summary>
        public virtual void Clear()
        {
            skillParam = null;
            GroupMemberCount = 1;
        }
    }
    public class AIParamPvp : AIAddToSceneParam
    {
        public int lifetime;
        public int rankey;
    }
}
