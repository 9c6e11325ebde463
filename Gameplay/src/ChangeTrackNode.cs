/*
 * On the player entering this trigger, road 2 with changeMapRandom randomizes the map first; then,
 * unless the current ground already uses roadID, its track node switches and the next map resets.
 */
using UnityEngine;

public class ChangeTrackNode : MonoBehaviour {
    public int roadID = 1;
    public bool changeMapRandom = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if(roadID == 2 && changeMapRandom)
            {
                GroundManager.instance.ChangeMapRandom();
            }
            if (GroundManager.instance.curGround.roadID == roadID) return;
            GroundManager.instance.curGround.SetTrackNode(roadID);

            GroundManager.instance.ResetNextMapByChangeTrack();
        }
    }

}
