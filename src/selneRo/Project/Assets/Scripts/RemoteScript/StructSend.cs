/*
 * Packs call arguments into object arrays without allocating new arrays. Each method overwrites
 * one static array and returns it, so a result is overwritten by the next call of the same method.
 * Each assignment still boxes its value.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class StructSend
    {
        static object[] _ObjectParam_II = new object[] { 0, 0 };
        static object[] s_PosPro = new object[] { (short)0, 0.0f, 0.0f, 0.0f, (byte)0 };

        static object[] _ObjectParam_IB = new object[] { 0, (byte)0 };

        public static object[] GetObjectParam_Int2(int param1 , int param2)
        {
            _ObjectParam_II[0] = param1;
            _ObjectParam_II[1] = param2;
            return _ObjectParam_II;
        }

        public static object[] GetPosPro(short InstanceID, float x, float z, float CurAngle, byte state)
        {
            s_PosPro[0] = InstanceID;
            s_PosPro[1] = x;
            s_PosPro[2] = z;
            s_PosPro[3] = CurAngle;
            s_PosPro[4] = state;
            return s_PosPro;
        }

        public static object[] GetObjectParam_IB(int param1, byte param2)
        {
            _ObjectParam_IB[0] = param1;
            _ObjectParam_IB[1] = param2;
            return _ObjectParam_IB;
        }
    }
}
