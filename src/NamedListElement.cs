/*
 * Marker attributes for list elements: the base takes a property path, the multi variant takes any
 * parameters, and none of them stores its arguments.
 */
using UnityEngine;

public class NamedListElement : System.Attribute
{
    public NamedListElement(string element_property_path)
    {
    }
}

public class NamedListElementMulti : PropertyAttribute
{
    public NamedListElementMulti(params object[] prop_info)
    {
    }
}

//----------------------------------------------
public class NamedListElement_Int : NamedListElement
{
    /// <summary>
    /// Passes the path straight to the base constructor, adding nothing of its own.
    /// </summary>
    public NamedListElement_Int(string element_property_path) : base(element_property_path)
    {

    }
}

public class ConditionKindListElement : NamedListElement
{
    public ConditionKindListElement(string element_property_path) : base(element_property_path)
    {

    }
}
