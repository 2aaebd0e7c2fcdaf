/*
 * Pairs an actor attribute type with an integer value, without a modify type.
 */
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public class EquipExtraAttibute
    {
        public CharactorDataDefine.EACTORDATA attrType;
        public int attrValue;
    }
}
