/*
 * Holds stored records for two trigger kinds, each with a local transform, a name and
 * kind-specific settings. Each Serialize passes the fields by reference to a DataSerializer under
 * fixed string keys, and the two empty factory classes tie the records to
 * DefaultDataSerializableFactory.
 */
using UnityEngine;

/// <summary>
/// Record for a sprint trigger: transform and name plus a speed and a distance value.
/// </summary>
public class SprintTriggerData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public string name;
    [DataSerializable]
    public float speed;
    [DataSerializable]
    public float dis;

    /// <summary>
    /// The keys are string literals equal to the field names; renaming a field leaves its key
    /// unchanged unless the literal is edited too.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("speed", ref speed);
        dataSerializer.Serialize("dis", ref dis);
    }
}

/// <summary>
/// Record for a bounce trigger: transform and name plus three positions, a lock distance, a time
/// and an animation type.
/// </summary>
public class BounceTriggerData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public string name;
    [DataSerializable]
    public Vector3 pos1;
    [DataSerializable]
    public Vector3 pos2;
    [DataSerializable]
    public Vector3 pos3;
    [DataSerializable]
    public float lockDis;
    [DataSerializable]
    public float time;
    /// <summary>
    /// Kept as an int in the stored form.
    /// </summary>
    [DataSerializable]
    public int animationType;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("pos1", ref pos1);
        dataSerializer.Serialize("pos2", ref pos2);
        dataSerializer.Serialize("pos3", ref pos3);
        dataSerializer.Serialize("lockDis", ref lockDis);
        dataSerializer.Serialize("time", ref time);
        dataSerializer.Serialize("animationType", ref animationType);
    }
}

/// <summary>
/// Empty subclasses; all behaviour comes from DefaultDataSerializableFactory with the record type
/// as its argument.
/// </summary>
public class BounceTriggerFactory : DefaultDataSerializableFactory<BounceTriggerData> { }

public class SprintTriggerDataFactory : DefaultDataSerializableFactory<SprintTriggerData> { }
