/*
 * Each LateUpdate, places this object under targetTF in x and z at the player's height plus
 * disOffestY, adds posOffestV3, and zeroes its rotation.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

    public Transform targetTF;
    public float disOffestY = 0.01f;
    public Vector3 posOffestV3;

    private Transform myTF;
	// Use this for initialization
	void Awake () {
        myTF = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (myTF && targetTF && PlayerControl.Instance)
            myTF.position = new Vector3(targetTF.position.x, PlayerControl.Instance.transform.position.y + disOffestY, targetTF.position.z) + posOffestV3;
        myTF.eulerAngles = Vector3.zero;
    }
}
