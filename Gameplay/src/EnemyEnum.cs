/// <summary>
/// Kind of a non-boss enemy; 普通 (the default) has no behaviour of its own.
/// </summary>
public enum EnemyEnum
{
    普通,
    笼子,
    试卷狐狸,
    推车狐狸,
}
