/*
 * Attributes tagging fields with an enum type; only EnumListLabelAttribute stores it for later
 * reading.
 */
using System;
using UnityEngine;

public class EnumFlags : System.Attribute
{
	public EnumFlags(System.Type type_of_enum)
	{
	}
}

public class EnumListLabelAttribute : PropertyAttribute
{
	public System.Type m_enumType;
	public EnumListLabelAttribute(System.Type i_type)
	{
		m_enumType = i_type;
	}
}
