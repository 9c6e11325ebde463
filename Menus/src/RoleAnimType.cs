/*
 * Declares an enum of thirteen role animation values, numbered 1 to 13.
 */
using UnityEngine;

public enum RoleAnimType
{
    UICome = 1,
    UIComeCatain,
    UIIdleSpecial,
    UIRevive,
    UIBoxAppear,
    UIBoxOpen,
    UIWin,
    UIFail,
    UIMove,
    UIComeMate,
    UIIdleWithoutWeapon,
    UIIdleSpecialN,
    UIGiftCome
}
