/*
 * Shows or hides every object in weaponList together; every entry must be assigned.
 */
using UnityEngine;

/// <summary>
/// UI上角色武器控制器。
/// 这时考虑到角色装备的武器
/// </summary>
public class UIRoleWeaponController : MonoBehaviour
{

    public GameObject[] weaponList;

    public void SetShowWeapon(bool beShow)
    {
        int length = weaponList.Length;
        for (int i = 0; i < length; i++)
        {
            weaponList[i].SetActive(beShow);
        }
    }
}
