/*
 * Finds a record's public instance fields that carry the DataSerializable attribute and hold
 * further records, and describes each one so callers can build a child object for it. Both scans
 * use yield, so each info is built only when the caller reaches it, and a non-inline field's value
 * is read at that moment. Each info carries the record, the field, its element type, a display
 * name and a factory from GetFactory. GetField and GetFieldValue read one named field, matched by
 * exact type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Finds the [DataSerializable] fields of a record that the level editor mirrors as child objects:
/// arrays of records, and single records (non-inline fields).
/// </summary>
public static class ReflectionUtils
{
    public static IEnumerable<DataSerializableArrayInfo> GetArrayFields(IDataSerializable data)
    {
        foreach (FieldInfo field in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            DataSerializableAttribute attribute = (DataSerializableAttribute)Attribute.GetCustomAttribute(field, typeof(DataSerializableAttribute));
            // Fields without the attribute and fields that are not arrays are skipped here; an
            // int[] field gets past this check but is dropped by the element check below.
            if (attribute == null || !field.FieldType.IsArray) continue;
            Type elementType = field.FieldType.GetElementType();
            if (!typeof(IDataSerializable).IsAssignableFrom(elementType)) continue;

            DataSerializableArrayInfo info = new DataSerializableArrayInfo();
            info.data = data;
            // Element types may be structs such as TrackWaypoint; GetFactory still gives them a
            // default factory, because value types need no declared constructor.
            info.factory = GetFactory(attribute, elementType);
            info.field = field;
            info.elementType = elementType;
            info.niceFieldName = DataSerializableBehavior.NiceFieldName(field.Name);
            info.editable = attribute.editable;
            info.visible = attribute.visible;
            info.isIDataSerializable = true;
            yield return info;
        }
    }

    public static IEnumerable<DataSerializableNonInlineInfo> GetNonInlineFields(IDataSerializable data)
    {
        foreach (FieldInfo field in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            DataSerializableAttribute attribute = (DataSerializableAttribute)Attribute.GetCustomAttribute(field, typeof(DataSerializableAttribute));
            // Value types are skipped because a struct field sits inside the record itself rather
            // than being a separate child record; arrays are left to GetArrayFields.
            if (attribute == null || field.FieldType.IsArray || field.FieldType.IsValueType) continue;
            if (!typeof(IDataSerializable).IsAssignableFrom(field.FieldType)) continue;
            // A record that is not there has no child object.
            if (field.GetValue(data) == null) continue;

            DataSerializableNonInlineInfo info = new DataSerializableNonInlineInfo();
            info.data = data;
            info.factory = GetFactory(attribute, field.FieldType);
            info.field = field;
            info.elementType = field.FieldType;
            info.niceFieldName = DataSerializableBehavior.NiceFieldName(field.Name);
            info.isIDataSerializable = true;
            yield return info;
        }
    }

    public static FieldInfo GetField(IDataSerializable data, string name, Type type)
    {
        if (data == null) return null;
        FieldInfo field = data.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        // The type must match exactly: asking for float finds nothing when the field is declared
        // as int, and a base or interface type does not match either.
        return field != null && field.FieldType == type ? field : null;
    }

    public static T GetFieldValue<T>(IDataSerializable data, string name, T defaultValue)
    {
        FieldInfo field = GetField(data, name, typeof(T));
        // A null record, a missing field or a type mismatch all give defaultValue.
        return field != null ? (T)field.GetValue(data) : defaultValue;
    }

    /// <summary>
    /// The factory the attribute names, else the default factory of the type (null for a type that
    /// has no parameterless constructor).
    /// </summary>
    private static IDataSerializableFactory GetFactory(DataSerializableAttribute attribute, Type type)
    {
        // Each call creates a new factory instance, so two fields never share one.
        if (attribute.factory != null)
            return (IDataSerializableFactory)Activator.CreateInstance(attribute.factory);
        // Abstract types and classes without a parameterless constructor get no factory; value
        // types always get past this check.
        if (type.IsAbstract || (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null))
            return null;
        return (IDataSerializableFactory)Activator.CreateInstance(typeof(DefaultDataSerializableFactory<>).MakeGenericType(type));
    }
}
