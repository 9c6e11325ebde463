/*
 * Pools health bars shown over enemies. RefreshHpOfEnemy reuses the bar already bound to that
 * enemy transform. Failing that it takes an inactive pooled bar, or instantiates one from the
 * hpOnHeadOfEnemy template and adds it to the list. ResetHpOfEnemy calls ResetHp on the bar bound
 * to the given enemy. The list only grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class HpOnHeadOfEnemyControllerManager : MonoBehaviour
{
    public HpOnHeadOfEnemyController hpOnHeadOfEnemy;
    public Transform hpOnHeadOfEnemyParent;
    private List<HpOnHeadOfEnemyController> hpOnHeadOfEnemyControllerLst = new List<HpOnHeadOfEnemyController>();
    public void RefreshHpOfEnemy(Transform enemyTransform, float hpPercent)
    {
        var totalNum = hpOnHeadOfEnemyControllerLst.Count;
        for (int i = 0; i < totalNum; i++)
        {
            if (hpOnHeadOfEnemyControllerLst[i].enemyTransform == enemyTransform)
            {
                hpOnHeadOfEnemyControllerLst[i].RefreshHp(enemyTransform, hpPercent);
                // Later siblings draw over earlier ones in UI, so the bar updated most recently
                // appears on top.
                hpOnHeadOfEnemyControllerLst[i].transform.SetAsLastSibling();
                return;
            }
        }
        // The second pass treats an inactive bar as free for another enemy.
        for (int i = 0; i < totalNum; i++)
        {
            if (!hpOnHeadOfEnemyControllerLst[i].gameObject.activeSelf)
            {
                hpOnHeadOfEnemyControllerLst[i].RefreshHp(enemyTransform, hpPercent);
                hpOnHeadOfEnemyControllerLst[i].transform.SetAsLastSibling();
                return;
            }
        }
        var control = Instantiate(hpOnHeadOfEnemy, hpOnHeadOfEnemyParent, false);
        control.transform.SetAsLastSibling();
        control.RefreshHp(enemyTransform, hpPercent);
        hpOnHeadOfEnemyControllerLst.Add(control);

    }

    public void ResetHpOfEnemy(Transform enemyTransform)
    {
        var totalNum = hpOnHeadOfEnemyControllerLst.Count;
        for (int i = 0; i < totalNum; i++)
        {
            if (hpOnHeadOfEnemyControllerLst[i].enemyTransform == enemyTransform)
            {
                // Stops at the first bar bound to this enemy; does nothing if none is.
                hpOnHeadOfEnemyControllerLst[i].ResetHp();
                return;
            }
        }
    }


}
