/*
 * A MonoBehaviour that groups obstacles and moves them as a unit, either between two points or
 * along a spline, depending on type. Start initializes the matching movement attribute, and Init
 * puts the container into its dormant state with the component disabled. For trigger activation,
 * its own collider waits for the player, and OnTriggerEnter wakes the component. Serialized and
 * Deserialize convert the container to and from ObstacleContainerFieldInfo.
 */
using UnityEngine;
using DG.Tweening;

public class ObstacleContainer : MonoBehaviour
{
    public int containerId;
    public ObstacleContainerType type;

    [HideInInspector]
    public MoveObstacleAttribute moveObstacleAttribute;
    [HideInInspector]
    public SplineObstacleAttribute splineObstacleAttribute;

    private Transform playerTrans;

    private Transform trans;
    public Transform Child;

    #region 可视化
    /// <summary>
    /// Gizmos are drawn only for the attribute that matches the current type, and only when that
    /// attribute object exists.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (type == ObstacleContainerType.两点移动 && moveObstacleAttribute != null)
        {
            moveObstacleAttribute.DrawGizmos();
        }
        else if (type == ObstacleContainerType.曲线移动 && splineObstacleAttribute != null)
        {
            splineObstacleAttribute.DrawGizmos(transform);
        }
    }
    #endregion

    private void Start()
    {
        switch (type)
        {
            case ObstacleContainerType.两点移动:
                moveObstacleAttribute.Init(this);
                break;
            // The spline attribute is given the child transform, so the child has to exist before
            // Init is called.
            case ObstacleContainerType.曲线移动:
                AddChildInSplineMode();
                splineObstacleAttribute.Init(transform, Child);
                break;
        }
        trans = transform;
    }

    /// <summary>
    /// Creates the child only when none is assigned, so repeated calls reuse the same child, which
    /// starts at the container's origin with an identity local transform.
    /// </summary>
    public void AddChildInSplineMode()
    {
        if (Child == null)
        {
            Child = new GameObject("Spline_Child").transform;
            Child.parent = transform;
            Child.localPosition = Vector3.zero;
            Child.localRotation = Quaternion.identity;
            Child.localScale = Vector3.one;
            Child.gameObject.SetActive(true);
        }
    }

    #region 初始化关闭
    /// <summary>
    /// Disabling the component stops Update. The collider is enabled only for 触发器激活, so any other
    /// activation type never wakes the container through OnTriggerEnter.
    /// </summary>
    public void Init()
    {
        enabled = false;
        if (type == ObstacleContainerType.两点移动)
        {
            GetComponent<Collider>().enabled = moveObstacleAttribute.activeType == ActiveType.触发器激活;
            moveObstacleAttribute.Reset();
        }
        else
        {
            GetComponent<Collider>().enabled = splineObstacleAttribute.activeType == ActiveType.触发器激活;
            splineObstacleAttribute.Reset();
        }
    }
    #endregion

    private void Update()
    {
        UpdateLate();
    }

    private void UpdateLate()
    {
    }

    #region 碰撞检测
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            // Turning the collider off makes the wake-up happen only once; enabling the component
            // lets Update run again.
            GetComponent<Collider>().enabled = false;
            enabled = true;
        }
    }

    #endregion


    #region 序列化和反序列化
    public ObstacleContainerFieldInfo Serialized()
    {
        return ObstacleContainerFieldInfo.CreateObstacleContainerInfo(this);
    }

    /// <summary>
    /// Requires a BoxCollider on this object. The type is replaced before the switch so that the
    /// stored type chooses which attribute reads the data, and other types restore only the
    /// transform and collider.
    /// </summary>
    public void Deserialize(ObstacleContainerFieldInfo obsInfo)
    {
        transform.localPosition = obsInfo.localPosition;
        transform.localRotation = obsInfo.localRotation;
        transform.localScale = obsInfo.localScale;

        transform.GetComponent<BoxCollider>().center = obsInfo.center;
        transform.GetComponent<BoxCollider>().size = obsInfo.size;

        type = obsInfo.type;

        switch (type)
        {
            case ObstacleContainerType.曲线移动:
                splineObstacleAttribute.Deserialize(obsInfo, transform);
                break;
            case ObstacleContainerType.两点移动:
                moveObstacleAttribute.Deserialize(obsInfo);
                break;
            default:
                break;
        }
    }
    #endregion
}
