/*
 * Item ID paired with the time its limited offer ends.
 */
using UnityEngine;
using System;

namespace selneRo.GameLogic.Store
{
    public class TimeLimitParam		//限时物品参数
    {
        public int ItemID;			//物品ID
        public DateTime EndTime;	//结束时间
    }
}
