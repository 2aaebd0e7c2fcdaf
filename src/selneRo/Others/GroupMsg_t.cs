/*
 * A simple message pair holding a type string and its data string. The two-argument constructor
 * sets both, and the empty constructor leaves both null.
 */
using UnityEngine;

namespace selneRo.Others
{
    public class GroupMsg_t
    {
        public string cmd;          // 消息类型
        public string value;        // 数据内容

        public GroupMsg_t()
        {
        }
        public GroupMsg_t(string _cmd, string _value)
        {
            cmd = _cmd;
            value = _value;
        }
    }
}
