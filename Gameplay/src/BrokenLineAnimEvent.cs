/// <summary>
/// One step of a broken-line obstacle: the clip it plays and how, when it moves on to the next step,
/// and how fast it moves meanwhile.
/// </summary>
[System.Serializable]
public class BrokenLineAnimEvent
{
    public BrokenLineType type;
    public string animName = "";
    public float animSpeed = 1f;
    public bool loop;
    public float moveSpeed;
    public bool isExpend;
}
