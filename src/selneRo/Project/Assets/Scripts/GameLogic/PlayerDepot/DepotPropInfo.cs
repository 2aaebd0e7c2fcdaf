using System.Collections.Generic;

using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot
{
    /// <summary>
    /// 仓库格子道具信息
    /// </summary>
    public class DepotPropInfo
    {
        /// <summary>
        /// 存储到数据库的唯一ID
        /// </summary>
        public int InstaceID;

        /// <summary>
        /// 配置表中的道具编号
        /// </summary>
        public int iItemID;

        /// <summary>
        /// 强化等级
        /// </summary>
        public int iStrengthLevel;

        /// <summary>
        /// 强化经验
        /// </summary>
        public int iCurrentExp;

        /// <summary>
        /// 剩余时间（秒为单位）
        /// </summary>
        public int iRemainTime;

        /// <summary>
        /// 道具数量（对于装备类道具，数量永远为1）
        /// </summary>
        public int iCount;

        /// <summary>
        /// 是否正在删除动作中
        /// </summary>
        public bool bDelete;

        /// <summary>
        /// 拓展属性数据
        /// </summary>
        public List<EquipExtraAttibute> extraAttrList = new List<EquipExtraAttibute>();
    }
}
