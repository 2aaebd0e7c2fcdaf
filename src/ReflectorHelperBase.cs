/*
 * Two attributes that each store the Type given to their constructor. The Rect, Bounds, Color,
 * Matrix4x4 and Quaternion serializers carry ObjectTypeSerializerAttribute to name the type they
 * handle.
 */
using System;

/// <summary>
/// 这些特性都是用于指定装饰器适应的用途
/// 可用于装饰具体的类型，如object，component等等
/// </summary>
public class ObjectTypeSerializerAttribute : Attribute
{
    public ObjectTypeSerializerAttribute(Type serializeType)
    {
        type = serializeType;
    }
	public Type type{ get; private set;}
}

/// <summary>
/// 可用于装饰具体的类型，如object，component等等
/// </summary>
public class ComponentTypeSerializerAttribute : Attribute
{
    public ComponentTypeSerializerAttribute(Type serializeType)
    {
        type = serializeType;
    }
	public Type type{ get; private set;}
}
