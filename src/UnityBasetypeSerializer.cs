/*
 * Fills a Unity value passed by ref from a byte array, one field at a time, through _Float. A
 * method reading n fields needs at least 4n bytes: 8 for Vector2, 16 for Vector4, Quaternion,
 * Color and Rect, 24 for Bounds and 64 for Matrix4x4. Extra bytes after those are ignored.
 */
using System;
using System.Buffers.Binary;
using UnityEngine;

/// <summary>
/// Base of the serializers of Unity value types: the value attribute holds the fields as
/// little-endian 32-bit floats, in declaration order (Matrix4x4 row by row: m00 m01 ... m33;
/// Bounds as center then size).
/// </summary>
public class UnityBasetypeSerializer
{
    protected const string XML_ATTR_VALUE = "Value";

    protected static void BytesToVector2(ref Vector2 v, byte[] bytes)
    {
        v.x = _Float(bytes, 0);
        v.y = _Float(bytes, 1);
    }

    protected static void BytesToVector3(ref Vector3 v, byte[] bytes)
    {
        v.x = _Float(bytes, 0);
        v.y = _Float(bytes, 1);
        v.z = _Float(bytes, 2);
    }

    protected static void BytesToVector4(ref Vector4 v, byte[] bytes)
    {
        v.x = _Float(bytes, 0);
        v.y = _Float(bytes, 1);
        v.z = _Float(bytes, 2);
        v.w = _Float(bytes, 3);
    }

    /// <summary>
    /// The four floats are stored as read, without normalizing the quaternion.
    /// </summary>
    protected static void BytesToQuaternion(ref Quaternion q, byte[] bytes)
    {
        q.x = _Float(bytes, 0);
        q.y = _Float(bytes, 1);
        q.z = _Float(bytes, 2);
        q.w = _Float(bytes, 3);
    }

    protected static void BytesToColor(ref Color c, byte[] bytes)
    {
        c.r = _Float(bytes, 0);
        c.g = _Float(bytes, 1);
        c.b = _Float(bytes, 2);
        c.a = _Float(bytes, 3);
    }

    protected static void BytesToRect(ref Rect r, byte[] bytes)
    {
        r.x = _Float(bytes, 0);
        r.y = _Float(bytes, 1);
        r.width = _Float(bytes, 2);
        r.height = _Float(bytes, 3);
    }

    protected static void BytesToBounds(ref Bounds b, byte[] bytes)
    {
        // Bounds takes center and size together through its constructor, and keeps extents as half
        // of size, so a size of (2, 4, 6) gives extents (1, 2, 3).
        b = new Bounds(new Vector3(_Float(bytes, 0), _Float(bytes, 1), _Float(bytes, 2)),
            new Vector3(_Float(bytes, 3), _Float(bytes, 4), _Float(bytes, 5)));
    }

    protected static void BytesToMatrix4x4(ref Matrix4x4 m, byte[] bytes)
    {
        // Float index is row * 4 + column, so m12 reads float 6, which is bytes 24 to 27.
        m.m00 = _Float(bytes, 0); m.m01 = _Float(bytes, 1); m.m02 = _Float(bytes, 2); m.m03 = _Float(bytes, 3);
        m.m10 = _Float(bytes, 4); m.m11 = _Float(bytes, 5); m.m12 = _Float(bytes, 6); m.m13 = _Float(bytes, 7);
        m.m20 = _Float(bytes, 8); m.m21 = _Float(bytes, 9); m.m22 = _Float(bytes, 10); m.m23 = _Float(bytes, 11);
        m.m30 = _Float(bytes, 12); m.m31 = _Float(bytes, 13); m.m32 = _Float(bytes, 14); m.m33 = _Float(bytes, 15);
    }

    private static float _Float(byte[] bytes, int index)
    {
        // index counts floats, not bytes: index 3 reads bytes 12 to 15. The span constructor
        // throws when the array is shorter than index * 4 + 4.
        return BinaryPrimitives.ReadSingleLittleEndian(new ReadOnlySpan<byte>(bytes, index * 4, 4));
    }
}
