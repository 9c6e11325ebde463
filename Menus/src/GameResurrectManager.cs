/*
 * Holds the scene-wide revive count through the last-awoken instance, clamped to at most 3. The
 * resurrection panel uses this count to pick the revive price tier.
 */
using UnityEngine;

public class GameResurrectManager : MonoBehaviour
{
    private static GameResurrectManager _instance;
    private int reliveNum;

    public static GameResurrectManager instance
    {
        get
        {
            return _instance;
        }
    }
    private void Awake()
    {
        _instance = this;
    }

    public void SetReliveNum(int num) {
        reliveNum = num;

        if (reliveNum > 3)
            reliveNum = 3;
    }

    public int GetReliveNum() {
        return reliveNum;
    }
}
