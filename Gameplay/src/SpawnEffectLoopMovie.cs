/*
 * Keeps target cycling: an inactive target is switched on and a countdown of duration seconds
 * starts, and when it expires the target is switched off, so the next frame re-enables it.
 */
using UnityEngine;

public class SpawnEffectLoopMovie : MonoBehaviour
{
    private float time = 0;
    [HowinInspectorLabel("持续时间")]
    public float duration = 0f;
    [HowinInspectorLabel("控制对象")]
    public GameObject target;
    [HowinInspectorLabel("播放声音")]
    public string soundName;
    void OnEnable()
    {
        time = duration;
    }

    void Update()
    {
        if (!target.activeSelf)
        {
            target.SetActive(true);
            time = duration;
        }
        else
        {
            // With duration 0 the countdown never runs, so the target stays active.
            if (time > 0)
            {
                time -= Time.deltaTime;
                if (time <= 0)
                {
                    target.SetActive(false);
                }
            }
        }
    }
}
