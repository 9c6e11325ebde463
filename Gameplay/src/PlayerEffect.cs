/*
 * Shows and hides a player's effects by type. Each PlayerEffectVO either points at a preplaced
 * object, which is restarted by turning it off and on, or names a prefab that is spawned from the
 * PlayerBuff pool and parented to this transform at effectPos. Every entry whose type matches is
 * handled, and closing despawns the pooled instance or hides the preplaced object.
 */
using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
    public PlayerEffectVO[] effectList;

    void Awake()
    {
        // Preplaced effects start hidden, so only ShowEffect reveals them.
        for (int i = 0; i < effectList.Length; i++)
        {
            if(effectList[i].obj!=null)effectList[i].obj.SetActive(false);
        }
    }

    public void ShowEffect(PlayerEffectType type)
    {
        for (int i = 0; i < effectList.Length; i++)
        {
            if (effectList[i].type == type)
            {
                if (effectList[i].obj != null)
                {
                    effectList[i].obj.SetActive(false);
                    effectList[i].obj.SetActive(true);
                }
                else
                {
                    // A still-active instance from an earlier call is despawned first, so each
                    // entry holds at most one pooled instance.
                    if (effectList[i].creatObj != null && effectList[i].creatObj.activeSelf) PoolManager.Instance.Despawn(effectList[i].creatObj);
                    effectList[i].creatObj = PoolManager.Instance.Spawn("PlayerBuff", effectList[i].effectName);
                    if(effectList[i].creatObj!=null)
                    {
                        effectList[i].creatObj.transform.localScale = Vector3.one;
                        effectList[i].creatObj.transform.SetParent(transform);
                        effectList[i].creatObj.transform.localPosition = effectList[i].effectPos;
                    }
                  
                }

                if (effectList[i].effectAudio != "")
                    USoundManager.Play(effectList[i].effectAudio);
            }
        }
    }

    public void CloseEffect(PlayerEffectType type)
    {
        for (int i = 0; i < effectList.Length; i++)
        {
            if (effectList[i].type == type)
            {
                if ((effectList[i].effectName != "" || effectList[i].effectName != null) && effectList[i].creatObj!=null)
                {
                    if (effectList[i].creatObj.activeSelf) PoolManager.Instance.Despawn(effectList[i].creatObj);
                    // Clearing creatObj keeps a later call from despawning the same instance
                    // again.
                    effectList[i].creatObj = null;
                }
                else if (effectList[i].obj != null) effectList[i].obj.SetActive(false);
            }
        }
    }

    public void CloseAll()
    {
        for (int i = 0; i < effectList.Length; i++)
        {
            if ((effectList[i].effectName != "" || effectList[i].effectName != null) && effectList[i].creatObj != null)
            {
                if (effectList[i].creatObj.activeSelf) PoolManager.Instance.Despawn(effectList[i].creatObj);
                effectList[i].creatObj = null;
            }
            else if (effectList[i].obj!=null) effectList[i].obj.SetActive(false);
        }
    }
    
	[ContextMenu("change")]
	public void Change()
	{
		for (int i = 0; i < effectList.Length; i++)
		{
			effectList[i].effectName = effectList[i].obj.name;
            effectList[i].effectPos = effectList[i].obj.transform.localPosition;
		}
	}

    
}
