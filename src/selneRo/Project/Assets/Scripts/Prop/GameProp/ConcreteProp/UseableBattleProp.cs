/*
 * Lets a battle prop be used on a DynamicCharactor by requesting its AttrModifierSkill, and clones
 * it through the base _Assign copy.
 */
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using xGameData.Charactor;
using xGameEngine.DataComponet;
using xGameUtility.Generic.DataComponet;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public class UseableBattleProp : BattleProp
    {
        public UseableBattleProp()
            : base()
        {

        }
        public override bool Use(object context, object param)
        {
            DynamicCharactor actor = context as DynamicCharactor;
            // A context that is not a DynamicCharactor makes Use fail at once.
            if (null == actor)
                return false;
            for (int i = 0; i < m_listAttriubteModifier.Count; i++)
            {
                // The same AttrModifierSkill is requested once per attribute modifier entry. The
                // request results do not affect the return value, which is true for any
                // DynamicCharactor.
                if (PropUseSkillHelper.RequestUseSkill(AttrModifierSkill, actor))
                {
                }

            }
            return true;
        }


        public override AbstractProp Clone()
        {
            UseableBattleProp newProp = new UseableBattleProp();

            _Assign(newProp);

            return newProp;

        }
    }


}
