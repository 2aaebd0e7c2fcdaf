#region

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot
{
    /// <summary>
    /// Implicit values 0 to 2.
    /// </summary>
    public enum DepotItemType
    {
        Equipment,
        Prop,
        Other,
    }

    /// <summary>
    /// Implicit values 0 to 3 in this order.
    /// </summary>
    public enum WashOperationType
    {
        Normal_Wash, //普通洗练
        Senior_Wash, //高级洗练
        Exchange_Attribute, //交换相同属性
        CancelExchange, //撤销已经交换的属性
        /// <summary>
        /// The spelling the depot uses.
        /// </summary>
        Wash = Normal_Wash,
    }
}
