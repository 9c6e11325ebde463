/*
 * Loads UI role models from Resources. Each loader registers itself for its ItemID in a static map
 * when its Awake runs, and a later loader with the same ItemID is ignored. LoadModelByName fills
 * modelPath's format slots with the id and a style part taken from the role's modelName, then
 * instantiates the prefab and puts it on the UI layer.
 */
using System.Collections.Generic;
using UnityEngine;

//这里只对局内模型进行初始化 等待后续对战队头像重新进行生成
public class UIModelLoadHelp : MonoBehaviour
{
    public string modelPath;
    public ItemID modelTypeByItemID;
    //模型加载池
    static Dictionary<ItemID, UIModelLoadHelp> dicModelLoadHelp = new Dictionary<ItemID, UIModelLoadHelp>();

    void Awake()
    {
        if (!dicModelLoadHelp.ContainsKey(modelTypeByItemID))
        {
            dicModelLoadHelp.Add(modelTypeByItemID, this);
        }
    }


    public static UIModelLoadHelp GetUiModelLoadHelp(ItemID itemId)
    {
        // The dictionary indexer throws KeyNotFoundException if no loader for that ItemID has
        // woken yet.
        return dicModelLoadHelp[itemId];
    }

    public GameObject LoadModel(int itemId)
    {
        return LoadModelByName(itemId);
    }

    public GameObject LoadModelByName(int itemId)
    {
        RoleAttr tempRoleAttr = RoleDataManager.instance.GetRoleAttrByItemId(itemId);
        // For a modelName like "x_y_z", style is "y"; a name with no underscore throws
        // IndexOutOfRangeException.
        string style = tempRoleAttr.modelName.Split('_')[1];
        GameObject tempModel = Instantiate(Resources.Load<GameObject>(string.Format(modelPath, itemId, style)));
        UDataSupportExternal.SetLayer(tempModel, LayerMask.NameToLayer("UI"));
        return tempModel;
    }


}
