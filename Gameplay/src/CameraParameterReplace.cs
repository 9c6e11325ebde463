using System.Collections;
using UnityEngine;

/// <summary>
/// A camera change placed on the road: when the squad enters its trigger (isTrigger), after delay
/// seconds the game camera takes the view of replaceParam (field of view and far plane), and after
/// keepTime goes back to its own when restorePreParam is set.
/// </summary>
public class CameraParameterReplace : MonoBehaviour
{
    public CameraParameterRecorderData replaceParam = new CameraParameterRecorderData();
    public bool isTrigger = true;
    public float delay;
    public float keepTime;
    public bool restorePreParam = true;

    void OnTriggerEnter(Collider other)
    {
        if (isTrigger && other.CompareTag("Player") && CameraFollow.Instance != null)
            StartCoroutine(Replace(CameraFollow.Instance.cam));
    }

    private IEnumerator Replace(Camera cam)
    {
        yield return new WaitForSeconds(delay);
        float fieldOfView = cam.fieldOfView;
        float farClipPlane = cam.farClipPlane;
        cam.fieldOfView = replaceParam.fileOfView;
        cam.farClipPlane = replaceParam.farClipPlane;
        if (!restorePreParam)
            yield break;
        yield return new WaitForSeconds(keepTime);
        cam.fieldOfView = fieldOfView;
        cam.farClipPlane = farClipPlane;
    }
}
