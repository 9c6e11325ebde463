using UnityEngine;
using DG.Tweening;

/// <summary>
/// 摄影机跟随角色动画挂点
/// </summary>
public class PlayCameraAnim : MonoBehaviour
{
    public CameraAniType type;

    public float delay;

    public Transform target;

    private int playToken;

    public void OnEnable()
    {
        // Runs each time the object is enabled, so re-enabling starts the camera animation again
        // after delay. BackgroundWorker goes on through a disable, so OnDisable moves the token on
        // and a callback from before it is ignored.
        int token = ++playToken;
        TSingleton<BackgroundWorker>.Instance.Play(delay, () => { if (token == playToken) Play(); });
    }

    public void OnDisable()
    {
        playToken++;
    }

    /// <summary>
    /// 播放Donetween动画
    /// </summary>
    void Play()
    {
        // Reads target's position when the delay ends, not when the object was enabled.
        GameControl.Instance.StartCameraAnimation(type, target.position, 0);
    }

    void Update()
    {
        
    }
}
