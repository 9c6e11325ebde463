/// <summary>
/// Kind of object SpawnManagerA hands out.
/// </summary>
public enum SpawnType
{
    Shikuai1,
}
