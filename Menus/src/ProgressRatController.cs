/*
 * Progress bar with a moving marker. Refresh sets the image fill to percent and places
 * progressParticle along x between startPos and endPos. OnEnable resets both to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressRatController : MonoBehaviour
{
    public Image progressImage;
    public Transform progressParticle;

    public Transform startPos;
    public Transform endPos;

    private float dis = 0;

    void Awake()
    {
        if (progressImage) progressImage.fillAmount = 0;
        if (progressParticle) progressParticle.position = new Vector3(startPos.position.x, progressParticle.position.y, progressParticle.position.z);

        dis = endPos.position.x - startPos.position.x;
    }

    void OnEnable()
    {
        Refresh(0);
    }

    /// <summary>
    /// Returns the image fill, which Unity keeps within 0 to 1.
    /// </summary>
    public float GetPercent()
    {
        return progressImage.fillAmount;
    }

    public void Refresh(float percent)
    {
        if (progressImage)
        {
            progressImage.fillAmount = percent;
        }

        if (progressParticle)
        {
            dis = endPos.position.x - startPos.position.x;
            // With startPos x 0 and endPos x 200, percent 0.25 places x at 50; the distance is
            // recomputed each call, so moved endpoints are followed. Percent is not clamped here,
            // so 1.5 would put x at 300.
            progressParticle.position = new Vector3(startPos.position.x + dis * percent, progressParticle.position.y, progressParticle.position.z);
        }

        
    }
}
