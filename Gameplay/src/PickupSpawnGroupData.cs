/*
 * Holds one pickup group of an obstacle plan as plain values, and Serialize passes each field by
 * ref to a DataSerializer under a key spelled like the field. It has no nested records, so no call
 * passes a factory.
 */
using UnityEngine;

/// <summary>
/// A pickup group of an obstacle plan: placement, its pickup slots and what they hold.
/// </summary>
public class PickupSpawnGroupData : IDataSerializable
{
    [DataSerializable]
    public string name;
    [DataSerializable]
    public int containerId;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public int spawnGroupType;
    /// <summary>
    /// position and splinePointsPos are separate Vector3 arrays that start null, so a group record
    /// built without them has no slots until they are assigned.
    /// </summary>
    [DataSerializable]
    public Vector3[] position;
    [DataSerializable]
    public int spawnType;
    [DataSerializable]
    public int spawnID;
    [DataSerializable]
    public float fruitRate;
    [DataSerializable]
    public bool isAllFruit;
    /// <summary>
    /// minFruitIndex and maxFruitIndex start at 0, as do fruitRate and the other numbers here, and
    /// the class sets no rule between the two bounds.
    /// </summary>
    [DataSerializable]
    public int minFruitIndex;
    [DataSerializable]
    public int maxFruitIndex;
    [DataSerializable]
    public bool isTriggerCreate;
    [DataSerializable]
    public Vector3[] splinePointsPos;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("containerId", ref containerId);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("spawnGroupType", ref spawnGroupType);
        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("spawnType", ref spawnType);
        dataSerializer.Serialize("spawnID", ref spawnID);
        dataSerializer.Serialize("fruitRate", ref fruitRate);
        dataSerializer.Serialize("isAllFruit", ref isAllFruit);
        dataSerializer.Serialize("minFruitIndex", ref minFruitIndex);
        dataSerializer.Serialize("maxFruitIndex", ref maxFruitIndex);
        dataSerializer.Serialize("isTriggerCreate", ref isTriggerCreate);
        dataSerializer.Serialize("splinePointsPos", ref splinePointsPos);
    }
}
