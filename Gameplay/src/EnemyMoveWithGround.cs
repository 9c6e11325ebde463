using UnityEngine;

//三地形会形成坐标系
public class GroundTrackInfo
{
    public Ground lastGround;
    public Ground curGround;
}


public class EnemyMoveWithGround : MonoBehaviour
{
    GroundTrackInfo groundTrackInfo;
    Vector3 splinePosition;
    Vector3 preSplinePosition;
    Vector3 moveDirect;
    SplineTrackInfo trackInfo;
    Quaternion targetRot;

    Vector3 shiftPoint;

    float curDistance;
    Ground lastGround;
    Ground curGround;

    public void Init()
    {
    }

    public void UpdateMove()
    {
        DoSplineRun();
    }


    void DoSplineRun()
    {
        //切换地图改变初值
        if (lastGround != GroundManager.instance.curGround)
        {
            lastGround = GroundManager.instance.curGround;
            curDistance = 0;
            preSplinePosition = lastGround.GetComponent<Spline>().GetPointAtDistance(curDistance).position;
        }

        //运行曲线
        curDistance += Time.deltaTime * PlayerControl.Instance.speed;
        Spline spline = GroundManager.instance.curGround.GetComponent<Spline>();
        SplineTrackInfo tempTrackInfo = spline.GetPointAtDistance(curDistance);

        splinePosition = tempTrackInfo.position;
        shiftPoint = splinePosition;

        // Moves by the spline delta since the last frame. The distance and preSplinePosition both
        // reset to the start of the new spline on a map change.
        transform.Translate(shiftPoint-preSplinePosition, Space.World);

        preSplinePosition = splinePosition;
    }

}
