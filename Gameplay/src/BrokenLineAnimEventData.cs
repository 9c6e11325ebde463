/// <summary>
/// One step of a broken-line obstacle: the clip it plays and how, when it moves on (a
/// BrokenLineType value) and how fast it moves.
/// </summary>
public class BrokenLineAnimEventData : IDataSerializable
{
    [DataSerializable]
    public int type;
    [DataSerializable]
    public string animName;
    [DataSerializable]
    public float animSpeed;
    [DataSerializable]
    public bool loop;
    [DataSerializable]
    public float moveSpeed;
    [DataSerializable]
    public bool isExpend;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("type", ref type);
        dataSerializer.Serialize("animName", ref animName);
        dataSerializer.Serialize("animSpeed", ref animSpeed);
        dataSerializer.Serialize("loop", ref loop);
        dataSerializer.Serialize("moveSpeed", ref moveSpeed);
        dataSerializer.Serialize("isExpend", ref isExpend);
    }
}
