/*
 * Lets a receiver or sender class reach IReceriver or ISender by deriving from AutoIReceriver<T>
 * or AutoISender<T> with itself as T. Each interface call is forwarded to T's own method of the
 * same name, found once by reflection through Own and cached per T. ConnectProtocoolHelper also
 * adds logging extensions for read and write failures.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;


namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class AutoIReceriver<T> : IReceriver where T : new()
    {
        /// <summary>
        /// For a value type T this is default(T); for a class it is one new T. AutoCreate returns
        /// this same object every time, never a fresh one.
        /// </summary>
        static T _instance = default(T) != null ? default(T) : new T(); 
        public static T AutoCreate() { return _instance; }

        // A receiver that does not list IReceriver itself is reached through these, which hand on
        // to its own Read, Invoke and ShouldInvoke.
        static Func<T, BaseStructRev, bool> s_Read;
        static Action<T> s_Invoke;
        static Func<T, bool> s_ShouldInvoke;
        /// <summary>
        /// The cast through object throws unless this instance is a T, so T must be the deriving
        /// class.
        /// </summary>
        bool IReceriver.Read(BaseStructRev mRev) { return ConnectProtocoolHelper.Own(ref s_Read, "Read")((T)(object)this, mRev); }
        void IReceriver.Invoke() { ConnectProtocoolHelper.Own(ref s_Invoke, "Invoke")((T)(object)this); }
        bool IReceriver.ShouldInvoke() { return ConnectProtocoolHelper.Own(ref s_ShouldInvoke, "ShouldInvoke")((T)(object)this); }
    }

    public class AutoISender<T> : ISender where T : new()
    {
        static T _instance = default(T) != null ? default(T) : new T();
        public static T AutoCreate() { return _instance; }

        // The same hand-on for a sender that does not list ISender itself.
        static Func<T, BaseStructSend, bool> s_Write;
        static Func<T, object[], bool> s_ShouldSend;
        static Func<T, object[], bool> s_Init;
        bool ISender.Write(BaseStructSend send) { return ConnectProtocoolHelper.Own(ref s_Write, "Write")((T)(object)this, send); }
        bool ISender.ShouldSend(object[] datas) { return ConnectProtocoolHelper.Own(ref s_ShouldSend, "ShouldSend")((T)(object)this, datas); }
        bool ISender.Init(object[] datas) { return ConnectProtocoolHelper.Own(ref s_Init, "Init")((T)(object)this, datas); }
    }

    public static class ConnectProtocoolHelper
    {
        /// <summary>
        /// The struct's own method of that name, as an open delegate (made on first use).
        /// </summary>
        internal static D Own<D>(ref D method, string name) where D : Delegate
        {
            // The parameter types searched for are those of D's Invoke minus the first. For
            // example, Func<T, BaseStructRev, bool> leaves BaseStructRev, so T.Read(BaseStructRev)
            // is bound. If there is no match, CreateDelegate receives null and throws.
            if (method == null)
            {
                Type[] args = typeof(D).GetMethod("Invoke").GetParameters().Skip(1).Select(p => p.ParameterType).ToArray();
                MethodInfo own = typeof(D).GetGenericArguments()[0].GetMethod(name,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, args, null);
                method = (D)Delegate.CreateDelegate(typeof(D), own);
            }
            return method;
        }

        /// <summary>
        /// Logs through TDebug.LogError, so nothing is logged unless FORCE_LOG, UNITY_EDITOR or
        /// UNITY_STANDALONE_WIN is defined.
        /// </summary>
        public static void ReadError(this IReceriver reader, Exception e)
        {
            TDebug.LogError(string.Format(@"444 read exception proto: {0} excep: {1}",reader.ToString(),e.ToString()));
        }

        public static void WriteError(this ISender reader, Exception e)
        {
            TDebug.LogError(string.Format(@"564 write exception proto: {0} excep: {1}",reader.ToString(),e.ToString()));
        }
    }

    



}
