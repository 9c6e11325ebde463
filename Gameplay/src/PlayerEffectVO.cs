/*
 * One effect entry: a preplaced obj, or effectName spawned at effectPos and tracked in creatObj.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEffectVO
{
    public PlayerEffectType type;
    public GameObject obj;
    [HideInInspector]
    public GameObject creatObj;
    public string effectAudio;
    public string effectName;
    public Vector3 effectPos;
}
