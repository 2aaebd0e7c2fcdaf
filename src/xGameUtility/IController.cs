using System.IO;

namespace xGameUtility
{
    /// <summary>
    /// One part of an object's behaviour, driven by a TControllerManager: it is bound to its
    /// context, ticked each frame and fixed step, and saved and loaded with the object.
    /// </summary>
    public interface IController<T> : IDisposable2
    {
        T Context { get; set; }
        bool Enable { get; set; }

        int Update(float fElpaseTime);
        int FixedUpdate(float fElpaseTime);
        void onCVisible(bool bCVisible);
        void Reset();

        void Save(BinaryWriter bw);
        bool Load(BinaryReader br);
    }
}
