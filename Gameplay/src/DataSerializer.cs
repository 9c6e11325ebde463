/*
 * Turns a record into bytes and back, with one Serialize method on the record driving both
 * directions. Serialize and Deserialize wrap WriteRecord and ReadRecord. WriteRecord hands the
 * record a saving instance, and each keyed overload encodes its value into a byte buffer through
 * Save. ReadRecord reads those buffers into a dictionary and hands the record a loading instance,
 * whose overloads look their keys up through Load. Nested records and record arrays recurse
 * through WriteRecord and ReadRecord inside a field's buffer, so the order of fields matters only
 * within a field, not across keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keyed two-way visitor over a record's fields: a record's Serialize(DataSerializer) names each field
/// with a key; while saving the value is stored under that key, while loading the stored value is
/// read back into the field (a key that was not stored leaves the field as it is).
/// Bytes of a record: a presence flag, its factory type, the number of fields, then each field as its
/// key, its length and its value. Records and arrays of records nest in the same form.
/// </summary>
public class DataSerializer
{
    /// <summary>
    /// Fixed per instance. While saving, loadedFields stays null, which is why Load tests saving
    /// before it touches the dictionary.
    /// </summary>
    private readonly bool saving;
    /// <summary>
    /// Kept in call order. A key given twice is written twice, and on load the later entry wins
    /// because ReadRecord overwrites by key.
    /// </summary>
    private readonly List<KeyValuePair<string, byte[]>> savedFields = new List<KeyValuePair<string, byte[]>>();
    private readonly Dictionary<string, byte[]> loadedFields;

    private DataSerializer()
    {
        saving = true;
    }

    private DataSerializer(Dictionary<string, byte[]> fields)
    {
        saving = false;
        loadedFields = fields;
    }

    /// <summary>
    /// A null record comes out as a single false byte, with no type and no fields.
    /// </summary>
    public static byte[] Serialize(IDataSerializable data, IDataSerializableFactory factory)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        WriteRecord(writer, data, factory);
        writer.Flush();
        return stream.ToArray();
    }

    /// <summary>
    /// Reads one record from the start of the array; bytes after it are ignored, and a truncated
    /// array makes BinaryReader throw EndOfStreamException.
    /// </summary>
    public static IDataSerializable Deserialize(byte[] bytes, IDataSerializableFactory factory)
    {
        return ReadRecord(new BinaryReader(new MemoryStream(bytes)), factory);
    }

    private static void WriteRecord(BinaryWriter writer, IDataSerializable data, IDataSerializableFactory factory)
    {
        // The presence flag comes first so that a null record round-trips as null without asking
        // the factory for a type.
        writer.Write(data != null);
        if (data == null) return;
        // The type id goes before the fields so that ReadRecord can create the instance before it
        // reads any field.
        writer.Write(factory.GetSerializableType(data));
        DataSerializer serializer = new DataSerializer();
        data.Serialize(serializer);
        writer.Write(serializer.savedFields.Count);
        foreach (KeyValuePair<string, byte[]> field in serializer.savedFields)
        {
            writer.Write(field.Key);
            // The length prefix lets the reader take each value as an opaque blob. For example,
            // int field "hp" is the key string, then 4, then its four bytes.
            writer.Write(field.Value.Length);
            writer.Write(field.Value);
        }
    }

    private static IDataSerializable ReadRecord(BinaryReader reader, IDataSerializableFactory factory)
    {
        if (!reader.ReadBoolean()) return null;
        // Fields the bytes do not hold keep whatever the factory's new instance starts with.
        IDataSerializable data = factory.GetInstance(reader.ReadInt32());
        int count = reader.ReadInt32();
        Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
        for (int i = 0; i < count; i++)
        {
            string key = reader.ReadString();
            // A repeated key replaces the earlier value.
            fields[key] = reader.ReadBytes(reader.ReadInt32());
        }
        // This second pass runs the record's own Serialize, now reading each key back into its
        // field.
        data.Serialize(new DataSerializer(fields));
        return data;
    }

    private void Save(string key, Action<BinaryWriter> write)
    {
        // Each field gets its own stream so that its length is known before WriteRecord writes it.
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        write(writer);
        writer.Flush();
        savedFields.Add(new KeyValuePair<string, byte[]>(key, stream.ToArray()));
    }

    /// <summary>
    /// The stored value of a key while loading, or null when saving or when the key was not stored.
    /// </summary>
    private BinaryReader Load(string key)
    {
        byte[] bytes;
        if (saving || !loadedFields.TryGetValue(key, out bytes)) return null;
        return new BinaryReader(new MemoryStream(bytes));
    }

    public void Serialize(string key, ref int value)
    {
        // A ref parameter cannot be captured by a lambda, so the value is copied to v first; every
        // overload below follows the same pattern. While loading, a missing key returns a null
        // reader and the field is left untouched.
        int v = value;
        if (saving) { Save(key, w => w.Write(v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = r.ReadInt32();
    }

    public void Serialize(string key, ref float value)
    {
        float v = value;
        if (saving) { Save(key, w => w.Write(v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = r.ReadSingle();
    }

    public void Serialize(string key, ref bool value)
    {
        bool v = value;
        if (saving) { Save(key, w => w.Write(v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = r.ReadBoolean();
    }

    public void Serialize(string key, ref string value)
    {
        string v = value;
        // BinaryWriter.Write(string) rejects null, so WriteString puts a presence flag first and a
        // null string loads back as null.
        if (saving) { Save(key, w => WriteString(w, v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadString(r);
    }

    public void Serialize(string key, ref Vector2 value)
    {
        Vector2 v = value;
        if (saving) { Save(key, w => { w.Write(v.x); w.Write(v.y); }); return; }
        BinaryReader r = Load(key);
        // C# evaluates arguments left to right, so the reads come back in the same x, y order they
        // were written.
        if (r != null) value = new Vector2(r.ReadSingle(), r.ReadSingle());
    }

    public void Serialize(string key, ref Vector3 value)
    {
        Vector3 v = value;
        if (saving) { Save(key, w => WriteVector3(w, v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadVector3(r);
    }

    public void Serialize(string key, ref Vector4 value)
    {
        Vector4 v = value;
        if (saving) { Save(key, w => { w.Write(v.x); w.Write(v.y); w.Write(v.z); w.Write(v.w); }); return; }
        BinaryReader r = Load(key);
        if (r != null) value = new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
    }

    public void Serialize(string key, ref Quaternion value)
    {
        Quaternion v = value;
        if (saving) { Save(key, w => WriteQuaternion(w, v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadQuaternion(r);
    }

    public void Serialize(string key, ref Color32 value)
    {
        Color32 v = value;
        if (saving) { Save(key, w => { w.Write(v.r); w.Write(v.g); w.Write(v.b); w.Write(v.a); }); return; }
        BinaryReader r = Load(key);
        if (r != null) value = new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte());
    }

    public void Serialize(string key, ref int[] value)
    {
        int[] v = value;
        // A null array is stored as length -1, unlike an empty one, which is stored as 0, so both
        // survive the round trip.
        if (saving) { Save(key, w => WriteArray(w, v, (ww, e) => ww.Write(e))); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadArray(r, rr => rr.ReadInt32());
    }

    public void Serialize(string key, ref string[] value)
    {
        string[] v = value;
        if (saving) { Save(key, w => WriteArray(w, v, WriteString)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadArray(r, ReadString);
    }

    public void Serialize(string key, ref Vector3[] value)
    {
        Vector3[] v = value;
        if (saving) { Save(key, w => WriteArray(w, v, WriteVector3)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadArray(r, ReadVector3);
    }

    public void Serialize(string key, ref Quaternion[] value)
    {
        Quaternion[] v = value;
        if (saving) { Save(key, w => WriteArray(w, v, WriteQuaternion)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadArray(r, ReadQuaternion);
    }

    /// <summary>
    /// Enums are stored as their int value.
    /// </summary>
    public void Serialize<T>(string key, ref T value) where T : struct, Enum
    {
        // Enum.ToObject accepts any int, so a stored number with no named member still loads as
        // that value.
        int v = Convert.ToInt32(value);
        if (saving) { Save(key, w => w.Write(v)); return; }
        BinaryReader r = Load(key);
        if (r != null) value = (T)Enum.ToObject(typeof(T), r.ReadInt32());
    }

    public void Serialize<T>(string key, ref T value, IDataSerializableFactory factory) where T : IDataSerializable
    {
        IDataSerializable v = value;
        // The nested record's full form (flag, type, field count, fields) becomes this field's
        // value. The same factory's type ids must be used for saving and loading.
        if (saving) { Save(key, w => WriteRecord(w, v, factory)); return; }
        BinaryReader r = Load(key);
        // A null nested record gives default(T). A record of another type makes the cast in
        // ToElement throw InvalidCastException.
        if (r != null) value = ToElement<T>(ReadRecord(r, factory));
    }

    public void Serialize<T>(string key, ref T[] value, IDataSerializableFactory factory) where T : IDataSerializable
    {
        T[] v = value;
        if (saving) { Save(key, w => WriteArray(w, v, (ww, e) => WriteRecord(ww, e, factory))); return; }
        BinaryReader r = Load(key);
        if (r != null) value = ReadArray(r, rr => ToElement<T>(ReadRecord(rr, factory)));
    }

    private static T ToElement<T>(IDataSerializable data)
    {
        // Needed because a null IDataSerializable cannot be unboxed into a value-type T;
        // default(T) covers that case.
        return data == null ? default(T) : (T)data;
    }

    private static void WriteArray<T>(BinaryWriter writer, T[] array, Action<BinaryWriter, T> write)
    {
        writer.Write(array == null ? -1 : array.Length);
        if (array == null) return;
        foreach (T element in array) write(writer, element);
    }

    private static T[] ReadArray<T>(BinaryReader reader, Func<BinaryReader, T> read)
    {
        int length = reader.ReadInt32();
        // Any negative length, not only -1, is read as a null array.
        if (length < 0) return null;
        T[] array = new T[length];
        // Each element is read with the same reader, so the element readers must consume exactly
        // what the element writers produced.
        for (int i = 0; i < length; i++) array[i] = read(reader);
        return array;
    }

    private static void WriteString(BinaryWriter writer, string value)
    {
        writer.Write(value != null);
        if (value != null) writer.Write(value);
    }

    private static string ReadString(BinaryReader reader)
    {
        return reader.ReadBoolean() ? reader.ReadString() : null;
    }

    private static void WriteVector3(BinaryWriter writer, Vector3 v)
    {
        // The order x, y, z has to match ReadVector3, and likewise x, y, z, w for quaternions.
        writer.Write(v.x); writer.Write(v.y); writer.Write(v.z);
    }

    private static Vector3 ReadVector3(BinaryReader reader)
    {
        return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }

    private static void WriteQuaternion(BinaryWriter writer, Quaternion q)
    {
        writer.Write(q.x); writer.Write(q.y); writer.Write(q.z); writer.Write(q.w);
    }

    private static Quaternion ReadQuaternion(BinaryReader reader)
    {
        return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}
