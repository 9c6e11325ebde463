/*
 * Fires a timed list of effects once per enable. Each entry counts its own elapsed time in Update.
 * When that time reaches the entry's trigger time, the entry plays a sound, spawns a pooled object
 * or activates one, and may shake the camera. The runtime fields curTime and beDone live on the
 * config entries and are reset in OnEnable, so the sequence replays each time the object is
 * re-enabled. Once every entry has fired, the GameObject deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 创建指定特定
/// </summary>
public class AddEffectConfig : MonoBehaviour {
    //特效配置表
    public List<EffectConfig> effectConfigList;

    //已执行数量
    private int doneNum;

    void OnEnable(){
        Init();
    }

    /// <summary>
    /// Clears each entry's progress and the fired count; without it, a re-enabled object would find
    /// every entry already done and deactivate on its next Update.
    /// </summary>
    private void Init(){
       for(int i = 0; i < effectConfigList.Count; i++){
            effectConfigList[i].beDone = false;
            effectConfigList[i].curTime = 0;
        }
        doneNum = 0;
    }

    // Update is called once per frame
    void Update () {
       for(int i = 0; i < effectConfigList.Count; i++){
            if(!effectConfigList[i].beDone){
                effectConfigList[i].curTime += Time.deltaTime;
                // An entry fires on the first frame its accumulated time reaches iTime, so an
                // iTime of 0 fires on the first Update; each entry fires at most once until the
                // next enable.
                if(effectConfigList[i].curTime >= effectConfigList[i].iTime){
                    doneNum += 1;
                    effectConfigList[i].beDone = true;
                    AddEffect(effectConfigList[i].effectData);
                }
            }
        }
        
        //此物体传入效果执行完毕，禁用
        if(doneNum >= effectConfigList.Count){
            // doneNum counts fired entries, so with an empty list this check is true at once and
            // the object disables itself on its first Update.
            this.gameObject.SetActive(false);
        }
    }

    //添加单个效果
    private void AddEffect(EffectData effectData){
        //1、播放音效
        if(effectData.effectAC != null){
            // With isSingleAC set, the sound is skipped while the same name is still playing, so
            // overlapping triggers do not stack it.
            if(effectData.isSingleAC){
                //单例模式，只有一个短音效播放
                if(!USoundManager.IsPlaying(effectData.effectAC)){
                    USoundManager.Play(effectData.effectAC);
                }
                
            }else{
                USoundManager.Play(effectData.effectAC);
            }
        }
        //2、动态创建物体
        //3、激活物体
        GameObject tmpColl;
        // Pooled creation takes priority: when beCreate is set, beActiveObj and effectObj are
        // ignored for this entry.
        if (effectData.beCreate){
            tmpColl = PoolManager.Instance.Spawn("Particle", effectData.createObject.objName);
            if (tmpColl != null)
            {
                // World position is the target's position plus the offset; a target at (0,1,5)
                // with offset (0,0.5,0) places the effect at (0,1.5,5).
                tmpColl.transform.position = effectData.createObject.createPosTF.position + effectData.createObject.createPosOffestV3;
                //判断角度
                if (effectData.createObject.beCreateRoateOnTarget)
                {
                    tmpColl.transform.eulerAngles = effectData.createObject.createPosTF.eulerAngles;
                }
                // The angle offset is added after the optional copy of the target's rotation, so
                // it is relative to that rotation when beCreateRoateOnTarget is set and to the
                // pooled object's existing angles otherwise.
                tmpColl.transform.eulerAngles += effectData.createObject.createAngleOffestV3;
            }
            else
            {
                Debug.LogError("未配置特效" + effectData.createObject.objName + ",请检查配置表");
            }
        }else if(effectData.beActiveObj){
            effectData.effectObj.SetActive(true);
        }

        //4、震屏
        if(effectData.beShakeCamera){
            CameraFollow.Instance.ShakeCamera(effectData.shakeCameraIntensity, effectData.shakeCameraTime);
        }
    }

    ////////////////数据结构/////////////
    //特效配置
    [System.Serializable]
    public class EffectConfig{
        public float iTime;
        /// <summary>
        /// NonSerialized keeps these runtime counters out of the saved inspector data; Init resets
        /// them on each enable.
        /// </summary>
        [System.NonSerialized] public float curTime;
        [System.NonSerialized] public bool beDone;
        public EffectData effectData;
    }
    //特效配置
    [System.Serializable]
    public class EffectData{
        [HowinInspectorLabel("播放音效")] public string effectAC;
        [HowinInspectorLabel("只播放一个音效")] public bool isSingleAC = false;

        [HowinInspectorLabel("创建对象")] public bool beCreate;
        [KV.VisibilityWithBool("beCreate", true)] public CreateObject createObject;

        [HowinInspectorLabel("激活对象")] public bool beActiveObj;
        [KV.VisibilityWithBool("beActiveObj", true)] public GameObject effectObj;

        [HowinInspectorLabel("震屏")] public bool beShakeCamera;
        [KV.VisibilityWithBool("beShakeCamera", true)] public float shakeCameraIntensity;
        [KV.VisibilityWithBool("beShakeCamera", true)] public float shakeCameraTime;
    }

    //特效配置
    [System.Serializable]
    public class CreateObject
    {
        [HowinInspectorLabel("对象名称")] public string objName;
        [HowinInspectorLabel("创建位置")] public Transform createPosTF;
        [HowinInspectorLabel("创建位置偏移")] public Vector3 createPosOffestV3;
        [HowinInspectorLabel("创建对象方向与目标一致")] public bool beCreateRoateOnTarget;
        [HowinInspectorLabel("创建角度偏移")] public Vector3 createAngleOffestV3;
    }
}
