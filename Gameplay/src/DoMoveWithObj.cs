/*
 * Makes this object follow another transform. Each frame it adds the target's position change
 * since the last frame, either in full or on one axis only. SetMoveWithObj must be called to start
 * following, and disabling drops the target.
 */
using UnityEngine;

public class DoMoveWithObj : MonoBehaviour {
    [System.Serializable]
    public enum MoveWithObjEnum
    {
        nomal,
        X,
        Y,
        Z,
    }
    public MoveWithObjEnum moveWithEnum;

    private Transform myTF;
    private Transform moveWithObjTF;
    private Vector3 moveWithObjPosV3_Last;   //保存上一帧的坐标，计算移动增量
    void Awake(){
        myTF = this.transform;   
    }

    void OnDisable()
    {
        moveWithObjTF = null;
    }

    public void SetMoveWithObj (Transform trans,Vector3 newPos) {
        moveWithObjTF = trans;
        myTF.position = newPos;
        // Recording the target's position here makes the first Update's delta zero, so the object
        // starts at newPos without jumping.
        moveWithObjPosV3_Last = moveWithObjTF.position;
    }
	
	// Update is called once per frame
	void Update () {
        if (moveWithObjTF == null)
            return;
        Vector3 tmpMove = moveWithObjTF.position - moveWithObjPosV3_Last;
        // Example: if the target moves from (0,0,0) to (1,2,0) in Y mode, (0,2,0) is added and the
        // x change is dropped.
        if (moveWithEnum == MoveWithObjEnum.nomal)
        {
            myTF.position += tmpMove;
        }
        else if (moveWithEnum == MoveWithObjEnum.X)
        {
            myTF.position += new Vector3(tmpMove.x, 0, 0);
        }
        else if (moveWithEnum == MoveWithObjEnum.Y)
        {
            myTF.position += new Vector3(0, tmpMove.y, 0);
        }
        else if (moveWithEnum == MoveWithObjEnum.Z)
        {
            myTF.position += new Vector3(0, 0, tmpMove.z);
        }
        moveWithObjPosV3_Last = moveWithObjTF.position;

    }
}
