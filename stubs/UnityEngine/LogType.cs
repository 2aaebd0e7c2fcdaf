// Stand-in for Unity's LogType (UnityEngine): the kind of a log message.
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
