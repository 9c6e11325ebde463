/*
 * Drives scene weather: SetWeather places pooled or new weather prefabs and records curType, then
 * Update runs that type's per-frame effect for as long as a PlayerControl instance exists. Snow
 * blends every material in materialTextureList by writing "_MixNum" from snowComeCurve, and
 * leaving snow plays snowExitCurve through DoSnowExit. Leaf weather keeps one reusable leaf object
 * per LeafEffet entry, respawning it at camera-relative points away from the player. Fog and sky
 * changes are separate coroutine tweens on RenderSettings fog and the sky material's "_MyColor",
 * and overlapping tweens share the timers mChangeFogTime and mChangeSkyTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


[System.Serializable]
public class LeafEffet {
    //落叶粒子
    public float leafEffectInterval;
    //落叶随机范围
    public float leafEffectPosZMin;
    public float leafEffectPosZMax;
    /// <summary>
    /// Used as the viewport y coordinate of each leaf spawn.
    /// </summary>
    public float leafEffectPosY;
    /// <summary>
    /// Seconds a spawned leaf object stays active before AutoHideObj hides it; once the object
    /// exists, this is also added to the respawn interval.
    /// </summary>
    public float leafEffectExitTime = 10f;

    /// <summary>
    /// Seconds accumulated since this entry last spawned; reset to 0 on each spawn.
    /// </summary>
    public float leafEffectTime;
    /// <summary>
    /// Created on the first spawn, then moved and reactivated on later spawns.
    /// </summary>
    public GameObject leafEffectObj;

    public LeafEffet(float _leafEffectInterval, float _leafEffectPosZMin, float _leafEffectPosZMax, float _leafEffectPosY) {
        this.leafEffectInterval = _leafEffectInterval;
        this.leafEffectPosZMin = _leafEffectPosZMin;
        this.leafEffectPosZMax = _leafEffectPosZMax;
        this.leafEffectPosY = _leafEffectPosY;

        // Starting at a random point in [0, interval) means entries built at the same moment don't
        // reach their first spawn on the same frame.
        this.leafEffectTime = Random.Range(0f, leafEffectInterval);
    }
}

public class WeatherMgr : TSingleton<WeatherMgr> {
    public weatherType curType;
    /// <summary>
    /// Base offset added to every weather object position; nothing here changes it from zero.
    /// </summary>
    private Vector3 weatherFixPos = Vector3.zero;
    public bool isWeather = false;


    //树
    public Shader snowTreeShader;
    public Shader cutoutShader;
    public List<LeafEffet> leafEffectListData = new List<LeafEffet>();
    [CNName("人物的偏移", false)]
    public float leafEfecetDeviation = 10f;
    [HideInInspector]
    public List<Material> materiaTreelList = new List<Material>();
    //贴图
    public Shader snowTextureShader;
    public List<Material> materialTextureList = new List<Material>();
    /// <summary>
    /// Set when snow ends; Update keeps calling DoSnowExit until it clears.
    /// </summary>
    private bool isExitSnow = false;
    public AnimationCurve snowComeCurve;//落雪曲线
    public AnimationCurve snowExitCurve;//落雪曲线
    public GameObject leafEffect;//落叶特效
    
    /// <summary>
    /// True only when SetWeather switched to a different type, so setting Snow again does not
    /// restart the snow blend.
    /// </summary>
    bool isChangeTexture = false;//是否切换贴图
    /// <summary>
    /// Shared by the come and exit curves; SetWeather and HideAllWeather reset it to 0.
    /// </summary>
    float snowTime = 0f;//落雪时间
    public Texture2D[] lightMap;
    /// <summary>
    /// Found by ChangeSkyCor; null until then, so every use checks it.
    /// </summary>
    private Material skyMaterial;

    private void Awake() {
        Init();
    }
    public void Init() {
        isWeather = false;
        curType = weatherType.Null;
        // Forces the snow shader onto each material and zeroes "_Num" so scenes start without
        // snow.
        if(materialTextureList.Count > 0) {
            for (int i = 0, l = materialTextureList.Count; i < l; i++) {
                if (materialTextureList[i].shader != snowTextureShader)
                    materialTextureList[i].shader = snowTextureShader;
                materialTextureList[i].SetFloat("_Num", 0f);
            }
        }
        #region 天气的显示
        // Only forgets the pooled objects; it neither destroys nor deactivates them.
        weatherPool.Clear();
        #endregion
        curFogTrigger = null;
    }

    /// <summary>
    /// Holds weather objects of every type; SetWeather tells them apart by their "(Clone)" name.
    /// </summary>
    List<GameObject> weatherPool = new List<GameObject>();
    void Start() {
    }
    [HideInInspector]
    public FogTrigger curFogTrigger;
    /// <summary>
    /// Reuses pooled objects whose name is the loaded prefab's clone name, placing them 100 units
    /// apart along Z from pos. For example, _num 3 gives offsets 0, 100 and 200. Pool entries that
    /// don't match, and matches beyond the _num-th, are deactivated.
    /// </summary>
    public void SetWeather(weatherType type ,int _num,Vector3 pos,bool isBig = false) {
        int num = 0;
        // For example, Rain with isBig gives the resource path "Weather/Rain_big".
        string name = type.ToString() + (isBig?"_big":"");
        GameObject cur = Resources.Load("Weather/"+name) as GameObject;

        for (int i = 0; i < weatherPool.Count; i++) {
            // Instantiate names each copy after its source plus "(Clone)", which is how pooled
            // objects are matched to the loaded prefab.
            if(num < _num && weatherPool[i].name == cur.name + "(Clone)") {
                weatherPool[i].SetActive(true);
                weatherPool[i].transform.position = weatherFixPos + new Vector3(0, 0, 100*num) + pos;
                num++;
            }
            else
                weatherPool[i].SetActive(false);
        }

        if(num < _num) {
            // Numbering continues after the reused ones: with _num 3 and one pooled match, the new
            // objects go to offsets 100 and 200.
            for (int j = 0; j < _num - num; j++) {
                GameObject male = Object.Instantiate(cur) as GameObject;
                male.transform.position = weatherFixPos + new Vector3(0, 0, 100 * (num + j)) + pos;
                weatherPool.Add(male);
            }
        }

        if (curType == type) isChangeTexture = false;
        else isChangeTexture = true;
        // Checked before curType is overwritten so that leaving Snow starts the exit blend.
        if(curType == weatherType.Snow && curType != type)
            isExitSnow = true;
        curType = type;
        isWeather = true;
        snowTime = 0f;
    }


    // Update is called once per frame
    void Update() {
        // Losing the player turns weather off until the next SetWeather call.
        if (PlayerControl.Instance == null)
            isWeather = false;
        if (isWeather) StartWeatherEffect();
        // Runs independently of isWeather, so the snow exit keeps playing after HideAllWeather.
        if (isExitSnow) DoSnowExit();
    }
    #region 正式函数
    //天气执行
    private void StartWeatherEffect() {
        if (PlayerControl.Instance == null)
            return;
        #region 雨

        if (curType == weatherType.Rain) {


        }    
        #endregion

        #region 雪
        if (curType == weatherType.Snow) {
            if(isChangeTexture) {
                // The same accumulated time feeds every material, so all of them follow
                // snowComeCurve together.
                snowTime += Time.deltaTime;
                for (int i = 0, l = materialTextureList.Count; i < l; i++) {
                    materialTextureList[i].SetFloat("_MixNum", snowComeCurve.Evaluate(snowTime));
                }
            }
        }
        #endregion
        #region 落叶
        if (curType == weatherType.Leaf) {
            for (int i = 0; i < leafEffectListData.Count; i++) {
                LeafEffet cur = leafEffectListData[i];
                cur.leafEffectTime += Time.deltaTime;
                // The first spawn waits the interval; once the object exists it waits interval
                // plus exit time. With interval 2 and exit time 10, the leaf shows for 10 s, stays
                // hidden for 2 s, then respawns.
                if (cur.leafEffectTime > cur.leafEffectInterval + (cur.leafEffectObj == null?0: cur.leafEffectExitTime)) {
                    if(cur.leafEffectObj == null)
                        cur.leafEffectObj = Object.Instantiate(leafEffect) as GameObject;
                    float z = 0;
                    Vector3 pos ;
                    int k = 0;
                    // Redraws up to 100 times for a point outside the player's Z band; after 100
                    // tries the last point is used even if it is inside.
                    do {
                        z = Random.Range(cur.leafEffectPosZMin, cur.leafEffectPosZMax);
                        // The camera's world x position is passed as the viewport depth.
                        pos = Camera.main.ViewportToWorldPoint(new Vector3(z, cur.leafEffectPosY, Camera.main.transform.position.x));
                        k++;
                    } while ((pos.z > PlayerControl.Instance.transform.position.z - leafEfecetDeviation) && (pos.z < PlayerControl.Instance.transform.position.z + leafEfecetDeviation) && k<100);
                    leafEffectListData[i].leafEffectObj.transform.position = pos;
                    leafEffectListData[i].leafEffectObj.SetActive(true);
                    leafEffectListData[i].leafEffectTime = 0;
                    // Hides the object after leafEffectExitTime, independently of the respawn
                    // timer.
                    StartCoroutine(AutoHideObj(cur.leafEffectObj, cur.leafEffectExitTime));
                }
            }
        }
        #endregion
    }

    private void DoSnowExit() {
        // The exit ends once snowExitCurve evaluates to exactly 0, which clears isExitSnow and
        // resets snowTime.
        snowTime += Time.deltaTime;
        for (int i = 0; i < materialTextureList.Count; i++) {
            materialTextureList[i].SetFloat("_MixNum", snowExitCurve.Evaluate(snowTime));
            if (snowExitCurve.Evaluate(snowTime) == 0) {
                isExitSnow = false;
                snowTime = 0;
                return;
            }
        }
    }

    IEnumerator AutoHideObj(GameObject obj,float time) {
        yield return new WaitForSeconds(time);
        // The object may be destroyed during the wait, hence the null check.
        if(obj != null)
            obj.SetActive(false);
    }

    //情景天气关闭
    public void HideAllWeather() {
        foreach (var item in weatherPool) {
            if (item != null) item.SetActive(false);
        }
        if(curType == weatherType.Snow) {
            isExitSnow = true;
        }
        curType = weatherType.Null;
        snowTime = 0f;
        isWeather = false;
        if(skyMaterial != null)
            skyMaterial.SetColor("_MyColor", Color.white);
    }

    /// <summary>
    /// Clears the snow blend and sky tint so the materials don't keep the weather look after this
    /// manager is gone.
    /// </summary>
    public void OnDestroy() {
        foreach(var item in materialTextureList) {
            item.SetFloat("_MixNum", 0);
        }
        if (skyMaterial != null)
            skyMaterial.SetColor("_MyColor", Color.white);
        curFogTrigger = null;
    }
    #endregion

    //雾气
    Color endFogColor;
    Color startFogColor;
    float mChangeFogTime;
    float mChangeSkyTime;
    public void ChangeFog(float delay,float change , Color color) {
        if (PlayerControl.Instance == null)
            return;
        // The original fog colour is captured on the first call only, so later ChangeFog calls
        // don't overwrite what BackFog returns to.
        if(!isFirst) {
            startFogColor = RenderSettings.fogColor;
            isFirst = true;
        }
        endFogColor = color;
        changeFogTime = change;
        isFog = true;
        StartCoroutine(ChangeFogCor(delay));
    }
    public void BackFog(float delay,float change) {
        if (PlayerControl.Instance == null)
            return;
        // Set before the isFog check, so the duration is stored even when no fog change is active.
        changeFogTime = change;
        if (isFog == false)
            return;
        isFog = false;
        StartCoroutine(BackFogCor(delay));
    }
    private bool isFirst = false;
    [HideInInspector]
    public bool isFog = false;
    [HideInInspector]
    public bool isSky = false;
    private float changeFogTime = 1f;
    private float changeSkyTime = 1f;
    /// <summary>
    /// Lerps from the current fog colour to endFogColor while the start distance falls from 100
    /// towards 0. For example, with change 2, at 1 s the distance is 50.
    /// </summary>
    IEnumerator ChangeFogCor(float delay) {
        yield return new WaitForSeconds(delay);
        Color curFogColor = RenderSettings.fogColor;
        mChangeFogTime = 0f;
        do {
            RenderSettings.fogColor = Color.Lerp(curFogColor, endFogColor, mChangeFogTime / changeFogTime);
            mChangeFogTime += Time.deltaTime;
            RenderSettings.fogStartDistance = 100 - (100 * mChangeFogTime / changeFogTime);
            yield return new WaitForEndOfFrame();
        } while (mChangeFogTime < changeFogTime);
    }
    /// <summary>
    /// Reverses ChangeFogCor, going from endFogColor rather than the current colour back to
    /// startFogColor while the start distance rises from 0 towards 100.
    /// </summary>
    IEnumerator BackFogCor(float delay) {
        yield return new WaitForSeconds(delay);
        mChangeFogTime = 0f;
        do {
            RenderSettings.fogColor = Color.Lerp(endFogColor, startFogColor, mChangeFogTime / changeFogTime);
            RenderSettings.fogStartDistance = 0 + (100 * mChangeFogTime / changeFogTime);
            mChangeFogTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        } while (mChangeFogTime < changeFogTime);
    }


    //天空的改变
    private Color curskyColor;
    /// <summary>
    /// The sky object is looked up only after the delay, inside ChangeSkyCor.
    /// </summary>
    public void ChangeSky(float delay,float mTime , Color mSkyColor) {
        if (PlayerControl.Instance == null)
            return;
        changeSkyTime = mTime;
        isSky = true;
        StartCoroutine(ChangeSkyCor(delay, mSkyColor));
    }
    public void BackSky(float mTime) {
        if (PlayerControl.Instance == null)
            return;
        isSky = false;
        changeSkyTime = mTime;
        StartCoroutine(BackSky());
    }
    IEnumerator ChangeSkyCor(float delay , Color mSkyColor) {
        yield return new WaitForSeconds(delay);
        curskyColor = mSkyColor;
        // "tiankong_snow" is preferred, and "tiankong" is used if it isn't found.
        GameObject m = GameObject.Find("tiankong_snow");
        if (m == null)
            m = GameObject.Find("tiankong");
        if (m != null)
            skyMaterial = m.GetComponent<MeshRenderer>().materials[0];
        else
            skyMaterial = null;
        mChangeSkyTime = 0f;
        do {
            mChangeSkyTime += Time.deltaTime;
            if (skyMaterial != null)
                skyMaterial.SetColor("_MyColor", Color.Lerp(Color.white, mSkyColor, mChangeSkyTime / changeSkyTime));
            yield return new WaitForEndOfFrame();
        } while (mChangeSkyTime < changeSkyTime);
    }
    /// <summary>
    /// Starts at once with no delay and lerps from the last ChangeSky colour to white, using the
    /// material ChangeSkyCor found. It writes nothing if that colour was white or no sky was found.
    /// </summary>
    IEnumerator BackSky() {
        mChangeSkyTime = 0f;
        do {
            if (curskyColor != Color.white && skyMaterial != null) {
                skyMaterial.SetColor("_MyColor", Color.Lerp(curskyColor, Color.white, mChangeSkyTime / changeSkyTime));
            }
            mChangeSkyTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        } while (mChangeSkyTime < changeSkyTime);
    }

}
