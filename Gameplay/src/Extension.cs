/*
 * Extension helpers for Transform and GameObject. They set one coordinate of the world or local
 * position while leaving the others unchanged, and change the active state only when it differs. A
 * rough visibility test compares z distance from the player.
 */
using UnityEngine;

public static class Extension {
    #region 坐标控制
    public static void SetPositionX(this Transform t, float newX)
    {
        // Each setter builds a new Vector3 because Transform.position returns a copy whose
        // components cannot be assigned back directly.
        t.position = new Vector3(newX, t.position.y, t.position.z);
    }

    public static void SetPositionY(this Transform t, float newY)
    {
        t.position = new Vector3(t.position.x, newY, t.position.z);
    }

    public static void SetPositionZ(this Transform t, float newZ)
    {
        t.position = new Vector3(t.position.x, t.position.y, newZ);
    }
    public static void SetLocalPositionX(this Transform t, float newX)
    {
        t.localPosition = new Vector3(newX, t.localPosition.y, t.localPosition.z);        
    }
    public static void SetLocalPositionY(this Transform t, float newY)
    {
        t.localPosition = new Vector3(t.localPosition.x, newY, t.localPosition.z);
    }

    public static void SetLocalPositionZ(this Transform t, float newZ)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, newZ);
    }
    #endregion

    #region 其他
    /// <summary>
    /// 设置是否激活（先判断是否为那当前状态）
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    public static void SetActiveSafe(this GameObject obj, bool value)
    {
        // activeSelf is the object's own flag, so an object under an inactive parent can be set
        // active here and still stay hidden.
        if (obj.activeSelf != value)
            obj.SetActive(value);
    }

    /// <summary>
    /// 判断物体是否在视野内
    /// </summary>
    /// <param name="tar"></param>
    /// <returns></returns>
    public static bool IsInCamera(this Transform tar)
    {
        if (CameraFollow.Instance == null) return false;
        float fov = CameraFollow.Instance.cam.fieldOfView;
        // The camera's field of view in degrees is used as a z distance: with fov 60 and player z
        // 10, anything beyond z 70 is out of view. Only z is compared, and without CameraFollow
        // the result is false.
        if (tar.position.z > PlayerControl.Instance.transform.position.z + fov) return false;
        return true;
    }
    #endregion
}
