/*
 * Each GUI pass, draws a debug box showing the name, obstacle ID and build ID of
 * GroundManager.instance's current ground, plus its previous and next grounds when they are set.
 * Nothing is drawn while that instance is null or the text stays empty.
 */
using UnityEngine;

public class DebugMapInfo : MonoBehaviour {
    public enum DebugType
    {
        地图信息,
        奔跑距离
    }

    /// <summary>
    /// Chooses which branch OnGUI takes; as a public field it can be set per component in the
    /// Inspector.
    /// </summary>
    public DebugType type;

    void OnGUI()
    {
        GroundManager instance = GroundManager.instance;
        string  content= "";
        // Counts text rows so the box height can grow by 20 pixels per row; with all three grounds
        // present, line ends at 3 and the box is 60 pixels tall.
        int line = 0;
        if (instance != null) {
            if (type == DebugType.地图信息)
            {
                if (instance.curGround != null)
                {
                    if (instance.curGround.preGround != null)
                    {
                        line++;
                        content += "上张地图名称: " + instance.curGround.preGround.name + ", 障碍ID: " + instance.curGround.preGround.obstacleID + ", 建筑ID: " + instance.curGround.preGround.buildID + "\n";
                    }
                    line++;
                    content += "当前地图名称: " + instance.curGround.name + ", 障碍ID: " + instance.curGround.obstacleID + ", 建筑ID: " + instance.curGround.buildID + "\n";
                    if (instance.curGround.nextGround != null)
                    {
                        line++;
                        content += "下张地图名称: " + instance.curGround.nextGround.name + ", 障碍ID: " + instance.curGround.nextGround.obstacleID + ", 建筑ID: " + instance.curGround.nextGround.buildID;
                    }
                }
            }
            else if(type == DebugType.奔跑距离) {
                line++;
            }
            
            // An empty string means no ground text was built, so no box is drawn.
            if (!content.Equals("")) {
                GUI.Box(new Rect(10, 10, 300, 20 * line), content);
            }
            
        }
    }
}
