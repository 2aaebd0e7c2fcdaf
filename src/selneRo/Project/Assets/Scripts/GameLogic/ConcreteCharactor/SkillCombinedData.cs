/*
 * Two poolable data holders for skills. SkillEffectTransform carries a rotation and position, and
 * its Clear does nothing. SkillShield carries source IDs and a damage source type, and its Clear
 * puts back its initial values, with EDST_MAX meaning no type set.
 */
using UnityEngine;

using xGameUtility;

using LevelEventManager = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager;
using EDamageSourceType = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.EDamageSourceType;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    /// <summary>
    /// 技能效果施放位置库
    /// </summary>
    public class SkillEffectTransform : TPoolClass<SkillEffectTransform>, IClear
    {
        public Quaternion rotation;
        public Vector3 position;

        public void Clear()
        {
        }
    }

    public class SkillShield : TPoolClass<SkillShield>, IClear
    {
        public int SourceID;
        public int TargetSourceID;
        public EDamageSourceType SourceType = EDamageSourceType.EDST_MAX; //伤害来自的技能类型

        public void Clear()
        {
            // These are the same values as the field initialisers, so a cleared instance matches a
            // new one.
            SourceType = EDamageSourceType.EDST_MAX;
            TargetSourceID = 0;
            SourceID = 0;
        }
    }

}
