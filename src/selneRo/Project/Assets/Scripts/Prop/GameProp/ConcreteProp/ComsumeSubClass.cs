/*
 * Consumable subclasses numbered 0 to 3, with Max at 4 as their count.
 */
#region

using selneRo.Project.Assets.Scripts.DataManager;

#endregion

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public enum ComsumeSubClass
    {
        Recover,
        Enhance,
        Chest,
        Other,
        Max,
    }
}
