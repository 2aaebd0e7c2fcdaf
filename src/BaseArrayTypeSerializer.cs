/*
 * Holds shared XML attribute names that array serializers deriving from this class use.
 */
using UnityEngine;

public class BaseArrayTypeSerializer
{
	protected const string XML_ATTR_DATA = "Data";
	protected const string XML_ATTR_Size = "Size"; 
}
