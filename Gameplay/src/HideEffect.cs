using UnityEngine;

/// <summary>
/// 根据动画状态隐藏特效
/// </summary>
public class HideEffect : MonoBehaviour {

    public Animator myAnim;
	public GameObject effect;
    private AnimatorStateInfo myStateInfo;
    // Use this for initialization
    void Start () {
        // Replaces any inspector-assigned Animator with the one on this object; only layer 0 is
        // checked.
        myAnim = transform.GetComponent<Animator>();
        myStateInfo = myAnim.GetCurrentAnimatorStateInfo(0);
	}
	
	// Update is called once per frame
	void Update () {
        myStateInfo = myAnim.GetCurrentAnimatorStateInfo(0);
        if (effect == null)
			return;
        // The effect stays hidden while layer 0 is in "Fit" or "SkillAttack".
        if (effect.activeSelf && (myStateInfo.IsName("Fit")||myStateInfo.IsName("SkillAttack")))
        {
            effect.SetActive(false);
        }
        else if(!effect.activeSelf && !myStateInfo.IsName("Fit") && !myStateInfo.IsName("SkillAttack"))
        {
            effect.SetActive(true);
        }
    }
}
