/// <summary>
/// Screen lock of a lock enemy or cage: not yet locked, locked, unlocked.
/// </summary>
public enum LockStatus
{
    未锁屏,
    锁屏,
    已解锁,
}
