/*
 * Keeps a pool of inactive UI role models parented under this object. LoadAllRole preloads ten
 * models for the ids 1001 to 1010 and adds 0.1 to progress for each, so progress climbs to about
 * 1. Spawn first drops destroyed entries, then hands out the first pooled model whose name
 * contains the id. That model is activated, moved to the UI layer and removed from the pool; with
 * no match, a fresh model is loaded. Despawn deactivates a model and returns it to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//UI当前模型池子 包括战队头像 战队详情展示  主要用到局内模型 战队头像后期合并为普通图片
public class UIModelCreator : TSingleton<UIModelCreator>
{
    //模型池子
    public List<GameObject> roleModelDic = new List<GameObject>();
    public float progress = 0;
    public void Awake()
    {
        progress = 0;
    }
    public void LoadAllRole()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = UIModelLoadHelp.GetUiModelLoadHelp(ItemID.Role1).LoadModel(1001 + i);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            progress += 0.1f;
            roleModelDic.Add(obj);
        }
    }

    //模型池子回收模型
    public void Despawn(GameObject obj)
    {
        obj.transform.SetParent(transform);
        obj.SetActive(false);
        roleModelDic.Add(obj);
    }

    public GameObject Spawn( int id)
    {
        AdjustSpawn();
        for (int i = 0; i < roleModelDic.Count; i++)
        {
            // The match is a substring test on the object name, so the id only has to appear
            // somewhere in the name.
            if (null != roleModelDic[i] && roleModelDic[i].name.Contains(id.ToString()))
            {
                roleModelDic[i].SetActive(true);
                GameObject gameObj = roleModelDic[i];
                UDataSupportExternal.SetLayer(gameObj, LayerMask.NameToLayer("UI"));
                roleModelDic.RemoveAt(i);
                return gameObj;
            }
        }
        return UIModelLoadHelp.GetUiModelLoadHelp(ItemID.Role1).LoadModel(id);
    }
    //详细调整池子模型
    public void AdjustSpawn()
    {
        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        for (int i = roleModelDic.Count - 1; i >= 0; i--)
        {
            if (roleModelDic[i] == null)
            {
                roleModelDic.RemoveAt(i);
            }
        }
    }
}
