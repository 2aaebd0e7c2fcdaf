/*
 * Holds one attribute change: the actor attribute, whether the value is flat or percent (flat by
 * default), and a float amount.
 */
using xGameData.Charactor;
using xGameEngine.DataComponet;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public class EquipAttribute
    {
        public CharactorDataDefine.EACTORDATA attrType;
        public AttributeModifierData.MODIFIER_MODIFY_TYPE modifyType = AttributeModifierData.MODIFIER_MODIFY_TYPE.EMM_VALUE;
        public float attrValue;
    }
}
