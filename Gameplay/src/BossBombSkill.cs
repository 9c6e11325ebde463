/*
 * Grows a skill effect from zero to targetScale over duration seconds after each enable, then
 * hides it once existTime has passed. OnEnable resets the timer so the object can be shown again.
 */
using UnityEngine;

public class BossBombSkill : MonoBehaviour
{
    
    public GameObject skillEffect;
    [CNName("变大的持续时间")]
    public float duration;
    [CNName("从出生到消失的时间")]
    public float existTime;
    public Vector3 targetScale;
    private float dTime;
    void Start()
    {
       
        
    }
    public void OnEnable()
    {
        skillEffect.transform.localScale = Vector3.zero;
        skillEffect.SetActive(true);
        dTime = 0;
    }
    void Update()
    {
        if (dTime > existTime)
        {
            if (skillEffect.activeSelf) skillEffect.SetActive(false);
            
        }
        else
        {
            // Lerp clamps the ratio to 1, so the scale holds at targetScale after duration. For
            // example, duration 0.5 at dTime 0.25 gives half size.
            skillEffect.transform.localScale = Vector3.Lerp(Vector3.zero, targetScale , dTime / duration);
            dTime+=Time.deltaTime;
        }
      
    }

  
}
