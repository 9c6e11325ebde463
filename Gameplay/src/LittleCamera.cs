/*
 * Shows one character model at a time through a dedicated camera. Start builds a hidden model for
 * each id in GameControl's creation list. Show turns the camera on and runs a coroutine: GetPlayer
 * picks the model and moves it under a mount point, then after a delay the model is activated and
 * animated. After duration seconds, Hide turns the camera off and returns the model to this
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class LittleCamera : MonoBehaviour
{
    public static LittleCamera Instance;
    
    /// <summary>
    /// Holds the model most recently chosen by GetPlayer. Hide acts on this one, so Hide needs an
    /// earlier GetPlayer.
    /// </summary>
    private GameObject showObj;
    private List<GameObject> spawnList = new List<GameObject>();
    public float duration = 1;

    public Transform targetNormal;
    public Transform targetMech;
    
    public Camera cam;
    
    public void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        // Id 1009 also preloads 1010, so both stay cached together.
        for (int i = 0; i < GameControl.Instance.CreatList.Length; i++)
        {
            GameObject temp = AddPlayer(GameControl.Instance.CreatList[i]);
            temp.SetActive(false);
            spawnList.Add(temp); 
            if (temp.name == "1009")
            {
                GameObject tempTow = AddPlayer(1010);
                tempTow.SetActive(false);
                spawnList.Add(tempTow);
            }
        }
        cam.enabled = false;
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="delay"> 延迟显示时间</param>
    /// <param name="id"> 角色id</param>
    /// <param name="animName">动画名</param>
    public void Show(float delay, int id, string animName)
    {
        cam.enabled = true;
        // The camera turns on at once, but the model appears only after the wait for the end of
        // the frame plus delay.
        StartCoroutine(ShowCor( delay, id, animName));
    }

    IEnumerator ShowCor(float delay, int id, string animName)
    {
        yield return new WaitForEndOfFrame();
        GameObject temp = GetPlayer(id);
        yield return new WaitForSeconds(delay);
        PlayerAnimatorRecord record = temp.GetComponent<PlayerAnimatorRecord>();
        
        temp.SetActive(true);
        record.bodyAnimator.Play(animName);
        // A driver animator is optional and gets the same clip when present.
        if (record.driverAnimator != null)
        {
            record.driverAnimator.Play(animName);
        }

        if (TSingleton<Global>.Instance.uiIns != null)
            TSingleton<Global>.Instance.uiIns.ShowlittleWindow();
        yield return new WaitForSeconds(duration);
        Hide();
    }
    
    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        cam.enabled = false;  
        showObj.SetActive(false);
        // The model goes back under this transform, so the next GetPlayer can move it to a mount
        // again.
        showObj.transform.SetParent(transform);
        if (TSingleton<Global>.Instance.uiIns != null)
            TSingleton<Global>.Instance.uiIns.CloseLittleWindow();
    }
    /// <summary>
    /// 添加角色
    /// </summary>
    /// <param name="id"></param>
    public GameObject AddPlayer(int id)
    {
        UDataRole temp = UDataManager.GetValueById<UDataRole>(id);
        // The prefab path combines the id and the role's name, e.g. id 1009 loads
        // "Player/UI_Player/UI_Player_1009_" followed by that role's name.
        GameObject obj = Instantiate(Resources.Load("Player/UI_Player/UI_Player_" + id + "_" + temp.name, typeof(GameObject))) as GameObject;
        obj.name = id.ToString();
        obj.transform.SetParent(transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        int grade = DataUtil.GetRoleGrade(id);
        if(obj.GetComponent<PlayerChangeLook>() != null)
            obj.GetComponent<PlayerChangeLook>().Show(grade, id, false);
        return obj;
    }

    public GameObject GetPlayer(int id)
    {
        for (int i = 0; i < spawnList.Count; i++)
        {
            if (spawnList[i].name == id.ToString())
            {
                showObj = spawnList[i];
                // Ids below 1009 go under targetNormal, and 1009 and above go under targetMech;
                // e.g. 1010 lands on targetMech.
                if(id < 1009)
                    showObj.transform.SetParent(targetNormal);
                else
                    showObj.transform.SetParent(targetMech);
                    
                showObj.transform.localPosition = Vector3.zero;
                showObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                showObj.transform.localScale = Vector3.one;
                return spawnList[i];
            }
        }
        // An id not yet cached is built here and added to spawnList, so later calls reuse it.
        GameObject temp = AddPlayer(id);
        spawnList.Add(temp);
        showObj = temp;
        if(id < 1009)
                    showObj.transform.SetParent(targetNormal);
                else
                    showObj.transform.SetParent(targetMech);
        showObj.transform.localPosition = Vector3.zero;
        showObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        showObj.transform.localScale = Vector3.one;
        return temp;
    }
   

}
