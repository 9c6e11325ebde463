/*
 * Chooses the upgrade offer to push for the current leader role, and returns null once the leader
 * is at max level.
 */
using UnityEngine;

public class PushManager : MonoBehaviour
{
    private static PushManager _instance;
    public static PushManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// When true, the one-key reason is chosen over a plain upgrade. It starts false.
    /// </summary>
    bool isPushOneKey = false;

    public PushInfo GetPushInfo()
    {
        PushInfo pushInfo = null;
        int leaderId = RoleDataManager.instance.LeaderId;
        if (!UDataSupportExternal.IsItemMaxLevel(UDataSupport.Instance, leaderId))
        {
            if (isPushOneKey)
            {
                pushInfo = new PushInfo(leaderId, PayReason.一键满级);
            }
            else
            {
                pushInfo = new PushInfo(leaderId, PayReason.升级);
            }
        }

        return pushInfo;
    }
}

/// <summary>
/// Leader id and pay reason for one push offer.
/// </summary>
public class PushInfo
{
    public int pushId;
    public PayReason reason;

    public PushInfo(int id, PayReason reason)
    {
        pushId = id;
        this.reason = reason;
    }
}
