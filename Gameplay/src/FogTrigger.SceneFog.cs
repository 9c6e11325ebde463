/*
 * Awake copies the scene's current RenderSettings fog colour and fog start distance into the
 * public fogColor and FogDistance fields.
 */
using UnityEngine;

public partial class FogTrigger : MonoBehaviour {
    private void Awake() {
        FogInit();
    }
    // fog
    [Header("是否雾天触发")]
    public bool isFogTrigger;
    [Header("雾的颜色")]
    public Color fogColor;
    [Header("雾起始距离")]
    public float FogDistance;
    void FogInit() {
        fogColor = RenderSettings.fogColor;
        FogDistance = RenderSettings.fogStartDistance;
    }

}
