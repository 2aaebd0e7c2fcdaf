/*
 * Battle equipment subclasses numbered from 0 and body parts numbered from 1, each ending in a Max
 * one past its last member: 5 and 7.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public enum BattleEquipSubClass
    {
        AD,
        Defence,
        AP,
        Move,
        Runes,
        Max,
    }

    public enum EquipBodyPart
    {
        Head = 1,
        Body,
        Shoes,
        Wrist,
        Back,
        Weapon,

        Max,
    }
}
