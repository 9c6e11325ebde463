/*
 * Serializable settings for how bullets move. BulletMoveStage describes one stage of flight: its
 * move type, its duration, optional changes of speed, acceleration and angle, and nested parabola,
 * spiral and path settings. ParabolaDataConfig and SpiralDataConfig hold the curve parameters for
 * those move types.
 */
using DG.Tweening;
using UnityEngine;
[System.Serializable]
public class SpiralDataConfig{
    public Transform spiralTF;
    public float amplitude ;
    public float period  ;
    public float c ;
    public bool showLine ;
    public bool isLookAt ;
    public bool isPositive;
}
[System.Serializable]
public class BulletMoveStage {
    /// <summary>
    /// Defaults to -1 when a stage is created.
    /// </summary>
    public float stayStageTime = -1;//停留当前位移类型时间
    public BulletMoveType moveType;//当前阶段位移类型
    public bool beChangeMoveSpeed;//是否修改速度
    public float changeMoveSpeed;//修改速度数值
    public Vector3 changeMoveSpeedV3;//修改速度向量
    public bool beChangeMoveASpeed;//是否修改加速度向量
    public Vector3 changeMoveASpeedV3;//修改的加速度
    public bool beChangeAngle;//是否修改角度
    public Vector3 changeAngleOnSelfOffestV3;//修改角度在自身坐标的偏移角度
    public ParabolaDataConfig parabolaDataConfig;//抛物线参数
    public bool beSpiralMove;
    public SpiralDataConfig spiralDataConfig;
    public PathConfigData pathConfigData;//贝塞尔个数的数据
}
[System.Serializable]
public class ParabolaDataConfig  {//描绘抛物线参数类
  /// <summary>
  /// This is the only parabola flag that defaults to true; the other two start false.
  /// </summary>
  public bool beControlOnPoints=true;//是否在抛物线上强制控制通过指定点
  public bool beControlOnSpeed;//在抛物线上受控参数：是否使用速度控制通过指定点
  public bool beSetAngleToEnd;//在抛物线上受控参数：是否设置转向终点的角度
  public Vector3 controlTopPosV3;//在抛物线上受控参数：受控顶点坐标
  public float moveToTopTime;//在抛物线上受控参数：向上拱曲线的时间控制
  public float moveToEndTime;//在抛物线上受控参数：向下拱曲线的时间控制
  public float moveToTopRange;//在抛物线上受控参数：向上拱曲线高度控制
  public ParabolaEndType endType;//抛物线终点类型
  public Vector3 endPosOnSelfOffestV3;
  public Vector3 controlEndPosOffestV3;
}
