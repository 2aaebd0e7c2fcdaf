using System;
using UnityEngine;


namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class AutoIReceriver<T> where T : new()
    {
        /// <summary>
        /// A value type keeps its non-null default. A reference type gets one new instance. Every
        /// AutoCreate call returns that same shared instance.
        /// </summary>
        static T _instance = default(T) != null ? default(T) : new T(); 
        public static T AutoCreate() { return _instance; }
    }

    public class AutoISender<T> where T : new()
    {
        static T _instance = default(T) != null ? default(T) : new T();
        public static T AutoCreate() { return _instance; }
    }

    public static class ConnectProtocoolHelper
    {
        /// <summary>
        /// These go through TDebug, so the messages disappear in builds without its symbols.
        /// </summary>
        public static void ReadError(IReceriver reader, Exception e)
        {
            TDebug.LogError(string.Format(@"444 read exception proto: {0} excep: {1}",reader.ToString(),e.ToString()));
        }

        public static void WriteError(ISender reader, Exception e)
        {
            TDebug.LogError(string.Format(@"564 write exception proto: {0} excep: {1}",reader.ToString(),e.ToString()));
        }
    }

    



}
