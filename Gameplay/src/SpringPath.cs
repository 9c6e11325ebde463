/*
 * Rebuilds the inherited Bézier samples on Awake, and again whenever the first or last path
 * transform is moved onto another transform's position. A later SetPathMove therefore follows the
 * updated curve.
 */
using UnityEngine;

public class SpringPath : BezierPathBase
{
    [System.NonSerialized]
    public Transform thisTF;

    void Awake() {
        thisTF = transform;
        GetPoints();
    }
    public void GetPoints() { 
        threePoints = GetThreePoint(pathPointTFs);
         realPoints = MyBezier.GetBezier(threePoints);
    }

    public void SetStartPoint(Transform posTF)
    {
        pathPointTFs[0].position = new Vector3(posTF.position.x, posTF.position.y, posTF.position.z);
        GetPoints();
    }

    public void SetEndPoint(Transform posTF)
    {
        pathPointTFs[pathPointTFs.Length - 1].position = new Vector3(posTF.position.x, posTF.position.y, posTF.position.z);
        GetPoints();
    }
}
