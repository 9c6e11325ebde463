/*
 * Hides its object after showTime seconds of enabled time, or once the Animator's base-layer
 * normalized time reaches showTime. Pooled objects are returned to the pool instead of being
 * deactivated. Both checks run every frame while enabled, so whichever condition is met first
 * hides the object.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour {
    public float showTime = 1f;
    public bool beShowOnTime;
    public bool beShowOnAniTime;
    [KV.VisibilityWithBool("beShowOnAniTime", true)] public Animator showAni;
    public bool beIgnoreTime;

    private float curShowTime;
	// Use this for initialization
	void OnEnable () {
        curShowTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        DelayOnTime();
        DelayOnAniTime();
    }

    private void DelayOnTime(){
        if (!beShowOnTime) return;
        curShowTime += Time.deltaTime;
        if(curShowTime >= showTime){
            SetDisable();
        }
    }

    private void DelayOnAniTime(){
        if (showAni == null || !beShowOnAniTime)
            return;
        // Here showTime is read as normalized time, so a value of 1 means one full loop of the
        // current state on layer 0 has completed.
        if(showAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= showTime){
            SetDisable();
        }
    }

    private void SetDisable(){
        //如果是是对象池中的物体则回收池子
        if (this.GetComponent<PoolComponent>()){
            PoolManager.Instance.Despawn(this.gameObject);
        }else{
            this.gameObject.SetActive(false);
        }
    }
}
