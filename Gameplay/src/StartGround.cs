using UnityEngine;

/// <summary>
/// The ground the squad comes in on. Its children are the start grounds of the scene types, named
/// after the type ({sceneType}, or {sceneType}_{levelLight} for a level with a light scene).
/// </summary>
public class StartGround : MonoBehaviour
{
    public static StartGround Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Shows the start ground of the level and hides the others.
    /// </summary>
    public void SetStartGroundType(int sceneType, string levelLight)
    {
        string groundName = string.IsNullOrEmpty(levelLight) ? sceneType.ToString() : sceneType + "_" + levelLight;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.gameObject.SetActive(child.name == groundName);
        }
    }
}
