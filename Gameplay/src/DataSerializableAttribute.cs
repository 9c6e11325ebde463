using System;

/// <summary>
/// Marks a field of an IDataSerializable record for the level editor. factory names the factory that
/// builds the field's elements (the default factory of the element type when not given); editorName
/// is the label shown for it; an invisible field gets no child object in the editor.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DataSerializableAttribute : Attribute
{
    public Type factory;
    public string editorName;
    public bool visible = true;
    public bool editable = true;
}
