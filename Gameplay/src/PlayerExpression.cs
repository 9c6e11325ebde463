/*
 * Toggles every object in expressionList on with Show or off with Hide; no entry is null-checked,
 * so none may be empty.
 */
using UnityEngine;

public class PlayerExpression : MonoBehaviour {

    public GameObject[] expressionList;

    public void Hide()
    {
        for (int i = 0; i < expressionList.Length; i++)
        {
            expressionList[i].SetActive(false);
        }
    }

    public void Show()
    {
        for (int i = 0; i < expressionList.Length; i++)
        {
            expressionList[i].SetActive(true);
        }
    }
}
