using UnityEngine;

/// <summary>
/// The game camera's rig: keeps its place behind the squad (PlayerControl) while enabled and the
/// screen is not locked, shakes on demand, shows the level's sky and starts its weather.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    private static CameraFollow mInstance;
    public static CameraFollow Instance { get { return mInstance; } }

    public Camera cam;
    /// <summary>
    /// The camera's place relative to the squad, in the squad's space.
    /// </summary>
    public Vector3 offset = new Vector3(0, 12, -18);
    public float followSpeed = 10f;
    public float shakeIntensity = 0.3f;
    public float shakeTime = 0.3f;
    /// <summary>
    /// One sky object per level background type (UDataLevel.bgType).
    /// </summary>
    public GameObject[] skys;

    private bool isEnable = true;
    private bool isLockScreen = false;
    private float curShakeIntensity;
    private float shakeTimeLeft;
    private Vector3 shakeOffset;

    void Awake()
    {
        mInstance = this;
        if (cam == null)
            cam = GetComponentInChildren<Camera>();
    }

    void OnDestroy()
    {
        if (mInstance == this)
            mInstance = null;
    }

    void LateUpdate()
    {
        transform.position -= shakeOffset;
        if (isEnable && !isLockScreen && PlayerControl.Instance != null)
        {
            Transform target = PlayerControl.Instance.transform;
            transform.position = Vector3.Lerp(transform.position, target.position + target.rotation * offset, followSpeed * Time.deltaTime);
        }
        shakeOffset = Vector3.zero;
        if (shakeTimeLeft > 0)
        {
            shakeTimeLeft -= Time.deltaTime;
            shakeOffset = Random.insideUnitSphere * curShakeIntensity;
        }
        transform.position += shakeOffset;
    }

    public void ShakeCamera()
    {
        ShakeCamera(shakeIntensity, shakeTime);
    }

    public void ShakeCamera(float intensity, float time)
    {
        curShakeIntensity = intensity;
        shakeTimeLeft = time;
    }

    /// <summary>
    /// The camera stays where it is until EndLockScreen, while the squad fights the locking enemies.
    /// </summary>
    public void StartLockScreen()
    {
        isLockScreen = true;
    }

    public void EndLockScreen()
    {
        isLockScreen = false;
    }

    public void SetEnable(bool enable)
    {
        isEnable = enable;
    }

    public void SetSky(int bgType)
    {
        for (int i = 0; skys != null && i < skys.Length; i++)
        {
            if (skys[i] != null)
                skys[i].SetActive(i == bgType);
        }
    }

    /// <summary>
    /// Starts the level's weather (a weatherType value) around the camera; none hides all weather.
    /// </summary>
    public void SetWeather(int type)
    {
        if (WeatherMgr.Instance == null)
            return;
        if ((weatherType)type == weatherType.Null)
            WeatherMgr.Instance.HideAllWeather();
        else
            WeatherMgr.Instance.SetWeather((weatherType)type, 1, transform.position);
    }
}
