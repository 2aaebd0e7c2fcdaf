/*
 * Contract for an item that can be counted, equipped and used; implementers also supply Dispose
 * and the cloning from IClone<IProp>.
 */
using System;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.Prop
{
    public interface IProp : IDisposable, IClone<IProp>
    {
        int Count { get; set; }
        bool Equipable { get; set; }
        bool Useable { get; set; }
        int ID { get; set; }
        /// <summary>
        /// 道具属于哪种类型 通常定义在Engine.Helper.Const里
        /// </summary>
        int Type { get; set; }

        bool Equip(object context,object param);// 穿戴道具
        bool Use(object context,object param);// 使用道具
        void UnEquip();// 卸下道具
    }
}
