/*
 * Shows, places, animates and moves one role model in the UI under this transform. RefreshModel
 * swaps the shown model by pulling one from UIModelCreator and posing it from defaultPosInfo or a
 * matching specialPosInfoLst entry; it records that resting pose in modelLocalPos and
 * modelLocalRotate. The move methods tween the model with DOTween, and MemberOnDestination
 * restores the recorded rotation on arrival and switches the animation through RefreshUIAnim.
 * MemberGoOutAndGoIn chains two moves: the current model walks out, then MemberOutIn loads a new
 * member at that spot and walks it back to the recorded pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Per-role inspector data; an entry whose itemId matches the shown role overrides the default
/// scale, position and rotation.
/// </summary>
[Serializable]
public class PosInfo
{
    public int itemId;
    public float size;
    public Vector3 pos;
    public Vector3 rotation;
    //特殊动作延迟时间 可自定义
    public float delayStageRotateTime;
    /// <summary>
    /// New instances start at 2 seconds; defaultPosInfo's value is the fallback that
    /// GetDelaySpecialAniTime returns.
    /// </summary>
    public float delaySpecialAniTime = 2f;
}
/*******************************************       ui模型生成加载器           *******************************************/
public class UIModelHelp : MonoBehaviour
{
    //生成位置预设数据 teamPos-Level
    public PosInfo defaultPosInfo;
    /// <summary>
    /// Searched in order without stopping, so when several entries share an itemId, the last one
    /// wins in RefreshModel and in both GetDelay methods.
    /// </summary>
    public List<PosInfo> specialPosInfoLst = new List<PosInfo>();
    /// <summary>
    /// Set to this transform in Awake; DeleteAllRoleModel and GetMemberMove work on its children.
    /// </summary>
    private Transform modelParent;
    private GameObject model;
    [HideInInspector]
    public int itemId;
    private UIAnimatorController uiAnimatorController;
    /// <summary>
    /// Per-role entrance offsets and durations that RefreshUIAnim uses for the come-in slide.
    /// </summary>
    public List<ComeShowPos> comeShowPosList = new List<ComeShowPos>();
    [HideInInspector]
    public Vector3 modelLocalPos;
    [HideInInspector]
    public Vector3 modelLocalRotate;
    Vector3 initAngleV3;

    public UIRoleAudio uiRoleAudio;
    Vector3 initModelLocalPos;
    [NonSerialized]
    public bool beMove;
    void Awake()
    {
        modelParent = transform;
        initAngleV3 = new Vector3(modelParent.eulerAngles.x, modelParent.eulerAngles.y, modelParent.eulerAngles.z);
        initAngleV3 = new Vector3(0, 180, 0);
        // Remembered so that RefreshUIAnim can put this holder back after an entrance offset has
        // shifted it.
        initModelLocalPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }

    //初始化角度
    public void SetInitRatote()
    {
        // Applies the stored angle to the holder, not to the model, so the whole shown role turns.
        modelParent.eulerAngles = new Vector3(initAngleV3.x, initAngleV3.y, initAngleV3.z);
    }

    //删除玩家模型
    public void RemoveRole()
    {
        if (null != model)
        {
            UDataSupportExternal.DeleteAllRoleModel(modelParent);
            model = null;
        }
    }

    //刷新玩家模型
    public void RefreshModel(ItemID itemStartId, int _itemId)
    {
        // Same id with a live model means the model is reused. A hidden model is only given the
        // default pose again; specialPosInfoLst is not consulted on this path.
        if (itemId == _itemId && null != model)
        {
            if(!model.activeSelf)
            {
                //隐藏的模型调整层级
                model.transform.localScale = Vector3.one * defaultPosInfo.size;
                model.transform.localPosition = defaultPosInfo.pos;
                model.transform.localEulerAngles = defaultPosInfo.rotation;
                model.SetActive(true);
            }
        }
        else
        {
            if (null != model)
            {
                // The old model is removed before spawning, so if the spawn fails the holder stays
                // empty.
                UDataSupportExternal.DeleteAllRoleModel(modelParent);
                model = null;
            }

            // Spawn can return a loaded model, or none; without a model the refresh stops here.
            model = UIModelCreator.Instance.Spawn(_itemId);
            if (model)
            {
                uiRoleAudio = model.GetComponent<UIRoleAudio>();
            }
            else
            {
                return;
            }

            // itemId changes only after a model was obtained; with model left null, the next call
            // still takes the reload path.
            itemId = _itemId;
            // Passing false keeps the model's local values instead of its world pose; the lines
            // below then overwrite the pose anyway.
            model.transform.SetParent(transform, false);

            int typeLen = specialPosInfoLst.Count;
            //测试数据
            model.transform.localScale = Vector3.one * defaultPosInfo.size;
            model.transform.localPosition = defaultPosInfo.pos;
            model.transform.localEulerAngles = defaultPosInfo.rotation;
            for (int i = 0; i < typeLen; i++)
            {
                if (specialPosInfoLst[i].itemId == _itemId)
                {
                    model.transform.localScale = Vector3.one * specialPosInfoLst[i].size;
                    model.transform.localPosition = specialPosInfoLst[i].pos;
                    model.transform.localEulerAngles = specialPosInfoLst[i].rotation;
                }
            }

            // Making the model child 0 is what GetMemberMove relies on when it reads the model
            // back from the holder.
            model.transform.SetAsFirstSibling();
            modelLocalPos = model.transform.localPosition;
            modelLocalRotate = model.transform.localEulerAngles;
            // Particle scale is refreshed after the size change, so effects follow the new model
            // scale.
            if (model.GetComponent<MyParticleControl>())
            {
                model.GetComponent<MyParticleControl>().SetParticleScale();
            }
            // Every newly loaded model starts with its weapon and weapon effect shown.
            SetShowRoleWeapon(true);
        }

    }

    public void SetModelLayer(string tag)
    {
        // An empty tag leaves the model's layer unchanged.
        if (!tag.Equals(""))
        {
            UDataSupportExternal.SetLayer(model, LayerMask.NameToLayer(tag));
        }
    }

    public void HideModel()
    {
        if (model != null && model.activeSelf)
        {
            model.SetActive(false);
        }
    }

    public void ShowModel()
    {
        if (model != null && model.activeSelf == false)
        {
            model.SetActive(true);
        }
    }

    //刷新玩家模型动画
    public void RefreshUIAnim(RoleAnimType type,bool beShowComePos = false)
    {
        // The controller is looked up again on each call because the model under this holder can
        // change between calls.
        uiAnimatorController = GetComponentInChildren<UIAnimatorController>();
        if (uiAnimatorController == null)
        {
            HowinLog.Error(new object[] { "uiAnimatorController为空" });
            return;
        }
        uiAnimatorController.ShowRoleAnim(type, false);
        //动画切换后归原位
        transform.localPosition = new Vector3(initModelLocalPos.x, initModelLocalPos.y, initModelLocalPos.z);
        // Pending entrance tweens are killed here so that an earlier slide cannot keep moving the
        // holder after this reset.
        if (null != comeTween)
        {
            comeTween.Kill();
            comeTween = null;
        }
        if(null != comeSequence)
        {
            comeSequence.Kill();
            comeSequence = null;
        }
        
        //进入动画表现反向时间偏移位置
        if(type == RoleAnimType.UICome || type == RoleAnimType.UIGiftCome)
        {
            if(beShowComePos)
            {
                // For each entry that matches itemId, the holder jumps by offestPos, then after
                // 0.1 s slides back by the same amount over time seconds. SetUpdate(true) makes
                // this run on unscaled time. For example, an offset of (2,0,0) from (0,0,0)
                // appears at (2,0,0) and slides back to (0,0,0).
                for (int i = 0; i < comeShowPosList.Count; ++i)
                {
                    if (itemId == comeShowPosList[i].itemId)
                    {
                        // i is copied so that the delayed callback reads the matching entry rather
                        // than the value the loop variable ends with.
                        int index = i;
                        transform.localPosition += comeShowPosList[index].offestPos;
                        comeSequence = DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
                        {
                            comeSequence = null;
                            comeTween = transform.DOLocalMove(transform.localPosition - comeShowPosList[index].offestPos, comeShowPosList[index].time).SetUpdate(true);
                        }).Play().SetUpdate(true);
                    }
                }
                
            }
            
            
        }
    }

    /// <summary>
    /// These are held so the next RefreshUIAnim call can kill them before it starts a new
    /// animation.
    /// </summary>
    private DG.Tweening.Tweener comeTween;
    private DG.Tweening.Sequence comeSequence;
    //刷新玩家模型外观
    private PlayerChangeLook look;
    public void RefreshLook(int lookIndex, int id)
    {
        // This overload takes the wear flag for the role from RoleDataManager.
        RefreshLook(lookIndex, id, RoleDataManager.instance.GetRoleWear(id));
    }
    public void RefreshLook(int lookIndex, int id, bool beWear)
    {
        look = GetComponentInChildren<PlayerChangeLook>();
        if (look == null)
        {
            HowinLog.Error(new object[] { "PlayerChangeLook为空" });
            return;
        }
        look.Show(lookIndex, id, beWear);
    }

    /// <summary>
    /// The current move tween. Before a new move or on arrival it is paused, not killed, so its
    /// OnComplete does not fire later.
    /// </summary>
    Tweener tweener;
    public void MemberGoTo(Transform lookAtTransform, Vector3 localPos, RoleAnimType loadType, RoleAnimType destinationType,bool playAudio)
    {
        if (model == null)
        {
            return;
        }

        if (tweener != null)
        {
            tweener.Pause();
        }

        beMove = true;
        // The model faces its target while walking; MemberOnDestination restores modelLocalRotate
        // on arrival.
        model.transform.LookAt(lookAtTransform);
        // The move lasts 0.8 s. On completion isStartPos is false, so the model stays where the
        // tween ended.
        tweener = model.transform.DOLocalMove(localPos, 0.8f).OnComplete(() =>
        {
            MemberOnDestination(destinationType, false,playAudio);
        });
        // The walk animation starts after the tween is set up; with beShowComePos at its default,
        // no entrance offset is applied.
        RefreshUIAnim(loadType);
    }

    public void MemberOnDestination(RoleAnimType type, bool isStartPos,bool playAudio)
    {
        beMove = false;
        if (tweener != null)
        {
            tweener.Pause();
        }

        if (model != null)
        {

            if (isStartPos)
            {
                // When isStartPos is set, the model snaps to the recorded resting position instead
                // of staying where it stopped.
                model.transform.localPosition = modelLocalPos;
            }
            model.transform.localEulerAngles = modelLocalRotate;
            RefreshUIAnim(type);
            //进入闲置站姿表现
            if (type == RoleAnimType.UIIdleSpecialN && playAudio)
            {
                PlayerTeamSpecialSpeak(true,false);
            }
        }
    }

    public void SetModelLocalPos(Vector3 localPos)
    {
        if (model != null)
        {
            model.transform.localPosition = localPos;
        }
    }

    /// <summary>
    /// Loads the model for the id that GetJiJiaRole returns for itemId and places it at the waiting
    /// spot. It then applies the look for itemId's grade and walks the model to the modelLocalPos
    /// that RefreshModel recorded.
    /// </summary>
    public void MemberOutIn(int itemId, Vector3 waitLocalPos,bool playAudio)
    {
        beMove = true;
        RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(itemId));
        SetModelLocalPos(waitLocalPos);
        RefreshLook(RoleDataManager.instance.GetRoleGrade(itemId), itemId);
        MemberGoTo(transform, modelLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleSpecialN,playAudio);
    }

    /// <summary>
    /// 战队队员的闲置站姿播放特殊动画时用的移动
    /// </summary>
    /// <param name="lookAtTransform"></param>
    /// <param name="goLocalPos"></param>
    /// <param name="loadType"></param>
    /// <param name="curItemId"></param>
    public void MemberGoOutAndGoIn(Transform lookAtTransform, Vector3 goLocalPos, RoleAnimType loadType, int curItemId,bool playAudio)
    {
        beMove = true;
        if (model == null)
        {
            return;
        }

        if (tweener != null)
        {
            tweener.Pause();
        }

        model.transform.LookAt(lookAtTransform);
        // The replacement member is loaded at goLocalPos, the very spot where the outgoing model
        // stopped, so the hand-off happens in place.
        tweener = model.transform.DOLocalMove(goLocalPos, 0.8f).OnComplete(() =>
        {
            MemberOutIn(curItemId, goLocalPos,playAudio);
        });
        RefreshUIAnim(loadType);
    }

    /// <summary>
    /// Passing true keeps the model's world pose, so it does not jump when it moves under the other
    /// holder.
    /// </summary>
    public void MemberExchange(UIModelHelp uiModelHelp)
    {
        if (model != null)
        {
            model.transform.SetParent(uiModelHelp.modelParent, true);
        }
    }

    /// <summary>
    /// Adopts this holder's first child as the model and walks it to the recorded resting pose;
    /// with no children it does nothing.
    /// </summary>
    public void GetMemberMove(int memberId,bool playAudio)
    {
        if (modelParent.childCount == 0)
        {
            return;
        }
        
        model = modelParent.GetChild(0).gameObject;
        itemId = memberId;
        MemberGoTo(modelParent, modelLocalPos, RoleAnimType.UIMove, RoleAnimType.UIIdleSpecialN,playAudio);
    }

    public void SetWeaponEffect(bool show)
    {
        uiAnimatorController = GetComponentInChildren<UIAnimatorController>();
        uiAnimatorController.SetWeaponEffect(show);
    }

    public void PlayerTeamSpecialSpeak(bool breakPre, bool playPre)
    {
        uiAnimatorController.PlayerTeamSpecialSpeak(breakPre, playPre);
    }

    public float GetDelayStageRotateTime(int roleId)
    {
        // The default delay applies unless a specialPosInfoLst entry has this role's id.
        float roleData = defaultPosInfo.delayStageRotateTime;

        for (int i = 0; i < specialPosInfoLst.Count;i++)
        {
            if (specialPosInfoLst[i].itemId == roleId)
            {
                roleData = specialPosInfoLst[i].delayStageRotateTime;
            }
        }

        return roleData;
    }
    
       /// <summary>
       /// Same lookup as GetDelayStageRotateTime, but for the special animation delay.
       /// </summary>
       public float GetDelaySpecialAniTime(int roleId)
    {
        float roleData = defaultPosInfo.delaySpecialAniTime;

        for (int i = 0; i < specialPosInfoLst.Count;i++)
        {
            if (specialPosInfoLst[i].itemId == roleId)
            {
                roleData = specialPosInfoLst[i].delaySpecialAniTime;
            }
        }

        return roleData;
    }

    /// <summary>
    /// Weapon visibility and weapon effect are always switched together here.
    /// </summary>
    public void SetShowRoleWeapon(bool beShow)
    {
        uiAnimatorController = GetComponentInChildren<UIAnimatorController>();
        if (uiAnimatorController == null)
        {
            HowinLog.Error(new object[] { "uiAnimatorController为空" });
            return;
        }
        uiAnimatorController.SetWeaponShow(beShow);
        uiAnimatorController.SetWeaponEffect(beShow);
    }


}

 /// <summary>
 /// Inspector entry giving one role's entrance offset and slide duration, as used by RefreshUIAnim.
 /// </summary>
 [Serializable ]
public class ComeShowPos
{
    public int itemId;
    public Vector3 offestPos;
    public float time;
}
