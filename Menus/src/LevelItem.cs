/*
 * One node on the level map. Awake clones this level type's button prefab at the placeholder's
 * transform. For levels not below the finished maximum, it also shows the role model tied to the
 * level's armour. Init sets scale, material and stars for passed, next and locked levels, moves
 * the shared selection marker onto the next level and hides the model once its armour is owned.
 * Update turns the model toward the level camera and opens its dialog only within an angle band.
 * Clicks open the level target panel unless the level is locked.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{
    public int levelId;
    public GameObject[] star;

    public Transform levelBtn;
    public UIModelHelp roleModel;
    Transform roleModelTF;
    public GameObject roleShadow;
    MeshRenderer btnMeshRenderer;
    Transform thisTF;
    UIModelDialogController modelDialog;
    [System.NonSerialized]
    public int pushRoleId;
    LevelType levelType;
    int curFinishMaxLevel;

    public void RemoveRole()
    {
        if(roleModel)
        {
            roleModel.RemoveRole();
        }
    }

    void Awake()
    {

        thisTF = transform;
        levelType = LevelDataManager.instance.GetLevelType(levelId);
        // The placeholder is hidden; only its local position, rotation and scale are copied onto
        // the clone.
        levelBtn.gameObject.SetActive(false);
        GameObject btnObj = Instantiate(LevelDataManager.instance.GetLevelBtnPre(levelType));
        btnObj.transform.SetParent(thisTF);
        btnObj.transform.localPosition = levelBtn.localPosition;
        btnObj.transform.localEulerAngles = levelBtn.localEulerAngles;
        btnObj.transform.localScale = levelBtn.localScale;

        btnMeshRenderer = btnObj.GetComponent<MeshRenderer>();

        if (roleModel)
        {



            roleModelTF = roleModel.transform;
            // The model is set up for levels at or above the finished maximum. With a maximum of
            // 5, level 5 and up get a model; levels 1 to 4 hide it.
            if (LevelDataManager.instance.GetCurFinishedMaxLevelId() <= levelId)
            {

                int armourId = EquipManager.instance.GetArmourInChapter(levelId);
                pushRoleId = EquipManager.instance.GetRoleByArmourId(armourId);
                // For role 1009, model 1010 is loaded and the dialog uses fixed strings, while the
                // look still uses 1009.
                if (pushRoleId == 1009)
                {
                    roleModel.RefreshModel(ItemID.Role1, 1010);
                }
                else
                {
                    roleModel.RefreshModel(ItemID.Role1, pushRoleId);
                }
                roleModel.RefreshLook(0, pushRoleId, true);
                roleModel.SetModelLayer("Default");
                modelDialog = roleModel.GetComponentInChildren<UIModelDialogController>();
                if (modelDialog)
                {
                    if (pushRoleId == 1009)
                    {
                        modelDialog.Init("机甲喜", "羊羊");
                    }
                    else
                    {
                        modelDialog.Init(UDataSupport.Instance.GetItemName(pushRoleId), null);
                    }
                }
                if (roleShadow)
                    roleShadow.SetActive(true);
            }
            else
            {
                roleModel.gameObject.SetActive(false);
                if (roleShadow)
                    roleShadow.SetActive(false);
            }
        }
    }

    public void Init()
    {
        curFinishMaxLevel = LevelDataManager.instance.GetCurFinishedMaxLevelId();

        // There are three states. With a maximum of 3, levels 1 to 3 count as passed, level 4 is
        // next and gets the selection marker, and level 5 and up are locked with the grey
        // material.
        if (levelId <= curFinishMaxLevel)
        {
            thisTF.localScale = UIModelSceneManager.instance.levelNodePassScaleV3;
            btnMeshRenderer.sharedMaterial = LevelDataManager.instance.btnLight;
            for (int i = 0; i < star.Length; i++)
            {
                // Stars are lit up to the level's star count; for example, 2 stars out of 3 slots
                // lights the first two.
                if (i <  LevelDataManager.instance.GetLevelStarNum(levelId))
                {
                    star[i].SetActive(true);
                }
                else
                {
                    star[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < star.Length; i++)
            {
                star[i].SetActive(false);
            }
            if (levelId == curFinishMaxLevel + 1)
            {
                thisTF.localScale = UIModelSceneManager.instance.levelNodelScaleV3;
                btnMeshRenderer.sharedMaterial = LevelDataManager.instance.btnLight;

                UIModelSceneManager.instance.curFinishMaxLevelSelect.gameObject.SetActive(true);
                UIModelSceneManager.instance.curFinishMaxLevelSelect.SetParent(thisTF);
                UIModelSceneManager.instance.curFinishMaxLevelSelect.localPosition = Vector3.zero;
                UIModelSceneManager.instance.curFinishMaxLevelSelect.localEulerAngles = Vector3.zero;
            }
            else
            {
                thisTF.localScale = UIModelSceneManager.instance.levelNodeLockScaleV3;
                btnMeshRenderer.sharedMaterial = LevelDataManager.instance.btnHui;
            }

        }

        // Runs only while the model is still active, so once Init hides it here, later Init calls
        // leave it hidden. Owned armour (count > 0) hides the model. Otherwise it stays for the
        // next and locked levels and hides for passed ones.
        if (roleModel && roleModel.gameObject.activeSelf)
        {
            int armourId = EquipManager.instance.GetRoleArmourId(pushRoleId);
            if (UDataSupport.Instance.GetItemCount(armourId) > 0)
            {
                roleModel.gameObject.SetActive(false);
                if (roleShadow)
                    roleShadow.SetActive(false);
            }else if(levelId >= curFinishMaxLevel + 1)
            {
                roleModel.gameObject.SetActive(true);
                if (roleShadow)
                    roleShadow.SetActive(true);
            }
            else
            {  
                roleModel.gameObject.SetActive(false);
                if (roleShadow)
                    roleShadow.SetActive(false);
            }
        }
    }

    public void Update()
    {
        // Runs only when the level camera exists and is active, the model transform is set, and
        // Testing.instance.lookLevelCamera is on.
        if (UIModelSceneManager.instance.levelCamera && UIModelSceneManager.instance.levelCamera.activeSelf && roleModelTF && Testing.instance.lookLevelCamera)
        {
            roleModelTF.LookAt(UIModelSceneManager.instance.levelCamera.transform);
            if (modelDialog)
            {
                float dot = Vector3.Dot(modelDialog.transform.forward, Vector3.forward);
                //方向
                float angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
                // The sign comes from the x of the cross product of the node's forward and world
                // forward, and the size from Vector3.Angle.
                if (Vector3.Cross(thisTF.forward, Vector3.forward).x > 0)
                {
                    angle = Vector3.Angle(thisTF.forward, Vector3.forward);
                }
                else
                {
                    angle = -Vector3.Angle(thisTF.forward, Vector3.forward);
                }
                // The dialog opens only for angles strictly between -87 and -33. For example, -60
                // opens it and -20 closes it.
                if (angle > -87 && angle < -33)
                {
                    modelDialog.SetOpenDialog();
                    modelDialog.transform.LookAt(UIModelSceneManager.instance.levelCamera.transform);
                    // Keeps only the pitch of the look rotation by zeroing yaw and roll.
                    modelDialog.transform.eulerAngles = new Vector3(modelDialog.transform.eulerAngles.x, 0, 0);
                }
                else
                {
                    modelDialog.SetCloseDialog();
                }
            }
        }
    }

    public void OnClickToChooseLevel()
    {

        // Clicks are ignored while a SelectLevelPanel exists and its beCanClick is false.
        if (UPanelBase<SelectLevelPanel>.Instance != null && !UPanelBase<SelectLevelPanel>.Instance.beCanClick)
        {
            return;
        }
        USoundManager.Play("UI_按钮_点击");
        // Unless unlockAllLevel is set, only levels up to the maximum + 1 open. With a maximum of
        // 3, level 4 opens and level 5 shows the locked tip.
        if(!LevelDataManager.instance.unlockAllLevel && levelId > LevelDataManager.instance.GetCurFinishedMaxLevelId() + 1)
        {
            GameTipsPanel.Show(GameTipType.关卡未解锁);
            return;
        }

        LevelTargetPanel.Show(levelId);
    }

}
