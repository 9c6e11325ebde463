/*
 * Pools floating damage numbers. RefreshHurtValueController reuses the first inactive
 * HurtValueController, or instantiates a new one under hurtValueControllerParent. It passes that
 * number the world position and damage, then moves it to the end of the sibling order so it draws
 * above older numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class HurtValueControllerManager : MonoBehaviour
{
    private static HurtValueControllerManager _instance;
    public static HurtValueControllerManager instance { get { return _instance; } }

    /// <summary>
    /// The static instance points at the manager that ran Awake last and is null before any has.
    /// </summary>
    void Awake() { _instance = this; }

    public HurtValueController hurtValueController;
    public Transform hurtValueControllerParent;

    private List<HurtValueController> hurtValueLst = new List<HurtValueController>();

    public void RefreshHurtValueController(Vector3 worldPos, float damage)
    {
        var totalNum = hurtValueLst.Count;
        for (int i = 0; i < totalNum; i++)
        {
            if (!hurtValueLst[i].gameObject.activeSelf)
            {
                hurtValueLst[i].RefreshHurtValue(worldPos, damage);
                hurtValueLst[i].transform.SetAsLastSibling();
                return;
            }
        }
        var controller = Instantiate(hurtValueController, hurtValueControllerParent, false);
        controller.RefreshHurtValue(worldPos, damage);
        controller.transform.SetAsLastSibling();
        hurtValueLst.Add(controller);
    }
}
