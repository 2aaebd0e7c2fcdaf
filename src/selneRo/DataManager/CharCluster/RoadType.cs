using UnityEngine;
using selneRo;

#if TOOL_BUILD

namespace selneRo.DataManager.CharCluster
{
    //路的类型
    public enum RoadType
    {
        Road_Common = 0,//公用
        Road_Up,
        Road_Middle,
        Road_Down,
    }
}
#endif
