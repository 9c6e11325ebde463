/*
 * Switches a player's attacks on and off by toggling the enabled flag of BulletBundle components:
 * one for normal fire, an upgraded normal fire, a special attack and two skill attacks. Start
 * makes normalAttack the current normal attack. UpgradeAttack and ResetAttack later replace that
 * current bundle through SwapNormalAttack, which carries over whether it was firing. Init clears
 * beBelongToPlayerInited on each assigned bundle and on its direct children.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public BulletBundle normalAttack;
    public BulletBundle normalAttackUpgrade;
    /// <summary>
    /// The normal-attack bundle that StartNormalAttack and EndNormalAttack act on; it stays null
    /// until Start runs.
    /// </summary>
    BulletBundle curNormarAttack;
	public BulletBundle specialAttack;
	public BulletBundle skillAttack;
    public BulletBundle skillAttack1;

    [CNName("技能前置特效名")]
    public string skillPreEffect;

	[CNName("使用小镜头")]
	public bool useLittleCam;

	[CNName("使用技能文字")]
	public bool useSkillTest;

	[CNName ("使用屏幕特效火")]
	public bool useScreenEffectFire;

	[CNName ("使用屏幕特效闪电")]
	public bool useScreenEffectFlash;

	[CNName ("屏幕特效持续时间")]
	public float screenEffectDuration = 2f;

    public GameObject gunEffect;

    public float skillLoopTime = 1.0f;

    public void Start()
    {
        curNormarAttack = normalAttack;
    }

    /// <summary>
    /// Every direct child of an assigned bundle must carry a BulletBundle component, because the
    /// result of GetComponent is used without a check; unassigned bundles are skipped.
    /// </summary>
    public  void Init()
    {
        if (normalAttack)
        {
            normalAttack.beBelongToPlayerInited = false;
            if (normalAttack.transform.childCount > 0)
            {
                for (int i = 0; i < normalAttack.transform.childCount; i++)
                {
                    normalAttack.transform.GetChild(i).GetComponent<BulletBundle>().beBelongToPlayerInited = false;
                }
            }
        }

        if (normalAttackUpgrade)
        {
            normalAttackUpgrade.beBelongToPlayerInited = false;
            if (normalAttackUpgrade.transform.childCount > 0)
            {
                for (int i = 0; i < normalAttackUpgrade.transform.childCount; i++)
                {
                    normalAttackUpgrade.transform.GetChild(i).GetComponent<BulletBundle>().beBelongToPlayerInited = false;
                }
            }
        }

		if (specialAttack)
		{
			specialAttack.beBelongToPlayerInited = false;
			if (specialAttack.transform.childCount > 0)
			{
				for (int i = 0; i < specialAttack.transform.childCount; i++)
				{
					specialAttack.transform.GetChild(i).GetComponent<BulletBundle>().beBelongToPlayerInited = false;
				}
			}
		}

        if (skillAttack)
        {
            skillAttack.beBelongToPlayerInited = false;
            if (skillAttack.transform.childCount > 0)
            {
                for (int i = 0; i < skillAttack.transform.childCount; i++)
                {
                    skillAttack.transform.GetChild(i).GetComponent<BulletBundle>().beBelongToPlayerInited = false;
                }
            }
        }

        if (skillAttack1)
        {
            skillAttack1.beBelongToPlayerInited = false;
            if (skillAttack1.transform.childCount > 0)
            {
                for (int i = 0; i < skillAttack1.transform.childCount; i++)
                {
                    skillAttack1.transform.GetChild(i).GetComponent<BulletBundle>().beBelongToPlayerInited = false;
                }
            }
        }
    }

    public void StartNormalAttack()
    {
        curNormarAttack.enabled = true;
    }

    public void EndNormalAttack()
    {
        curNormarAttack.enabled = false;
    }


    public void StartSpecialAttack()
    {
        specialAttack.enabled = true;
    }

    public void EndSpecialAttack()
    {
        specialAttack.enabled = false;
    }

	public void StartSkillAttack()
	{
        // Deactivating the object and disabling the component before turning both back on means
        // the final enabled = true is what makes Unity call OnEnable, so the skill restarts even
        // when it was already running.
        skillAttack.gameObject.SetActive(false);
        skillAttack.enabled = false;
        skillAttack.gameObject.SetActive(true);
        skillAttack.enabled = true;
    }

	public void EndSkillAttack()
	{
		skillAttack.enabled = false;
	}

    public void StartSkill1Attack()
    {
        if(skillAttack1)
        {
            skillAttack1.gameObject.SetActive(false);
            skillAttack1.enabled = false;
            skillAttack1.gameObject.SetActive(true);
            skillAttack1.enabled = true;
        }
       
    }
    /// <summary>
    /// Unlike EndSkillAttack, this hides the whole object rather than only disabling the component.
    /// </summary>
    public void EndSkill1Attack()
    {
        if(skillAttack1)
        {
            skillAttack1.gameObject.SetActive(false);
        }
      
    }

    public void ShowSkillAttack()
    {
        // Spawns the pre-skill effect from the Particle pool at the skill bundle's position; an
        // empty skillPreEffect spawns nothing.
        if (skillPreEffect != "")
        {
            GameObject effect = PoolManager.Instance.Spawn("Particle",skillPreEffect);
            effect.transform.position = skillAttack.transform.position;
        }
    }

    public void UpgradeAttack()
    {
        // With no upgrade bundle assigned, the current normal attack is left unchanged.
        if (normalAttackUpgrade != null)
            SwapNormalAttack(normalAttackUpgrade);
    } 

    public void ResetAttack()
    {
        SwapNormalAttack(normalAttack);
    }

    /// <summary>
    /// Example: if normalAttack is current and enabled, swapping to normalAttackUpgrade disables
    /// normalAttack, makes the upgrade current and enables it. If the old bundle was not firing,
    /// the new one keeps whatever enabled state it already had. Swapping to the bundle that is
    /// already current leaves it untouched.
    /// </summary>
    private void SwapNormalAttack(BulletBundle next)
    {
        bool firing = curNormarAttack != null && curNormarAttack.enabled;
        if (curNormarAttack != null && curNormarAttack != next)
            curNormarAttack.enabled = false;
        curNormarAttack = next;
        if (firing && next != null)
            next.enabled = true;
    }
}
