/*
 * Inherited highlight plus two state objects; it adds no logic.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class TwoStateHighLight : XDataUIItemHighLight
    {
        public GameObject objSelectState;   // 选中状态
        public GameObject objUnselectState; // 未选中状态
    }
}
