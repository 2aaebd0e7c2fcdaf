/*
 * Binary deserializers for the Unity value types Rect, Bounds, Color, Matrix4x4 and Quaternion,
 * each tagged with ObjectTypeSerializerAttribute naming the type it handles. Every class follows
 * the same steps: fetch the byte array stored under the inherited XML_ATTR_VALUE name, unbox the
 * incoming object, fill it with the matching inherited BytesTo helper, and box the result back.
 * IsObjectTheSame is shared in form across them.
 */
using UnityEngine;

[ObjectTypeSerializerAttribute(typeof(Rect))]
public class RectSerializer: UnityBasetypeSerializer,ICustomizedObjectSerializer
{
	/// <summary>
	/// The == here compares the two boxed object references, not the Rect fields, so two separately
	/// boxed equal rectangles are not the same.
	/// </summary>
	public bool IsObjectTheSame(object o, object oPrefab)
	{
		return o == oPrefab;
	}

	public void ObjectDeserialize(ref object o, BinaryNode node)
	{
		// The incoming o must already hold a boxed Rect, since it is unboxed before being filled.
		byte[] arrayByte = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
		Rect v = (Rect)o;
		BytesToRect(ref v,arrayByte);
		// Unboxing gives a local copy, so the filled value must be reboxed into o for the caller
		// to see it.
		o=v;
	}
}



[ObjectTypeSerializerAttribute(typeof(Bounds))]
public class BoundsSerializer: UnityBasetypeSerializer, ICustomizedObjectSerializer
{
	
	public bool IsObjectTheSame(object o, object oPrefab)
	{
		// Reference comparison of the boxed values, as in RectSerializer.
		return o == oPrefab;
	}
	
	public void ObjectDeserialize(ref object o, BinaryNode node)
	{
		byte[] arrayByte = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
		Bounds v = (Bounds)o;
		BytesToBounds(ref v,arrayByte);
		// Reassigning o is what carries the filled copy back to the caller.
		o=v;
	}	


}

[ObjectTypeSerializerAttribute(typeof(Color))]
public class ColorSerializer: UnityBasetypeSerializer, ICustomizedObjectSerializer
{
	public bool IsObjectTheSame(object o, object oPrefab)
	{
		return o == oPrefab;
	}
	
	public void ObjectDeserialize(ref object o, BinaryNode node)
	{
		byte[] arrayByte = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
		Color v = (Color)o;
		BytesToColor(ref v,arrayByte);
		o=v;
	}	
}


[ObjectTypeSerializerAttribute(typeof(Matrix4x4))]
public class Matrix4x4Serializer: UnityBasetypeSerializer, ICustomizedObjectSerializer
{
	public bool IsObjectTheSame(object o, object oPrefab)
	{
		return o == oPrefab;
	}
	
	public void ObjectDeserialize(ref object o, BinaryNode node)
	{
		byte[] arrayByte = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
		// BytesToMatrix4x4 fills the local copy through ref; without the reassignment below the
		// data would be lost.
		Matrix4x4 v = (Matrix4x4)o;
		BytesToMatrix4x4(ref v,arrayByte);
		o=v;
	}	
}

[ObjectTypeSerializerAttribute(typeof(Quaternion))]
public class QuaternionSerializer: UnityBasetypeSerializer, ICustomizedObjectSerializer
{
	public bool IsObjectTheSame(object o, object oPrefab)
	{
		return o == oPrefab;
	}
	
	public void ObjectDeserialize(ref object o, BinaryNode node)
	{
		byte[] arrayByte = GameSerializer.GetBinaryAttribute(node, XML_ATTR_VALUE);
		Quaternion v = (Quaternion)o;
		BytesToQuaternion(ref v,arrayByte);
		o=v;
	}	


}
