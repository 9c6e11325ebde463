/*
 * Holds one weighted boss-attack entry, an id with its probability, passed by ref through
 * DataSerializer.
 */
using System;

[Serializable]
public class BossAttackRandomData : IDataSerializable
{
    [DataSerializable]
    public int id;
    [DataSerializable]
    public int probability;
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("id", ref id);
        dataSerializer.Serialize("probability", ref probability);
    }
}
