/*
 * Holds the material and the texture layout settings for one kind of track surface.
 * TrackMaterialFactory finds these components among its children by type.
 * RoadShoulderTextureAttribute describes a single shoulder strip for the left or right side.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes this component's Unity messages run in the editor too.
/// </summary>
[ExecuteInEditMode]
public class TrackMaterial : MonoBehaviour
{
    /// <summary>
    /// Key under which TrackMaterialFactory.GetMaterial returns this component. If a second child
    /// has the same type, an error is logged and that child is ignored.
    /// </summary>
    public TrackMaterialType type;
    public Material material;
    public Material otherMaterial; //不是所有材质都需要
    public bool isOpenRoadMaterial; //判断材质是否是开放道路 需要开放路肩贴图
    public RoadShoulderTextureAttribute[] leftRoadShoulder;
    public RoadShoulderTextureAttribute[] rightRoadShoulder;

    /// <summary>
    /// Empty hook; TrackMaterialWater overrides it to update material properties over time.
    /// </summary>
    public virtual void DynamicMaterial()
    {
    }

    #region 三种类型材质的共有属性(参数)
    public int WAYPOINT_INTERPOLATION_RESOLUTION = 8; //赛道插值分辨率
    public float RIVER_MESH_WIDTH = 2.0f;	//河面宽度
    public float TextureWidth = 1024.0f;	//贴图总宽度
    public float TextureHeight = 1024.0f;	//贴图总高度
    #endregion
    //--------------------------默认瓷砖贴图属性--------------------------------

    public Rect FloorTextureRect = new Rect(0, 32, 512, 64);	//地板贴图UV矩形
    public float FloorTextureLen = 32;	//地板贴图UV矩形的长度
    public Rect WallTextureRect = new Rect(0, 257, 254, 256);	//地板上的墙壁贴图UV矩形
    public float WallTextureLen = 128;	//地板上的墙壁贴图UV矩形的长度
    public float WallTextureMinHeight = 200;	//地板上的墙壁贴图UV矩形高度最低要求
    public Rect CaveTextureRect = new Rect(0, 160, 512, 64);	//地板上的洞穴贴图UV矩形
    public float CaveTextureLen = 32;	//地板上的洞穴贴图UV矩形的长度
    public float CaveTextureWall = 0.25f;	//地板上的洞穴贴图UV墙壁的高度
    public Rect HillTextureRect = new Rect(257, 273, 254, 94);	//地板上的山丘贴图UV矩形
    public float HillTextureLen = 128;	//地板上的山丘贴图UV矩形的长度
    public float HillTextureMinHeight = 200;	//地板上的山丘贴图UV矩形高度最低要求
    //////////////////////// ONLY for  bigCave///////////
    public Rect BigCaveTextureRect = new Rect(0, 160, 512, 64);
    public float BigCaveTextureLen = 32;
    public float BigCaveTextureWall = 0.25f;
}

/// <summary>
/// Plain serializable data, so the leftRoadShoulder and rightRoadShoulder arrays can be edited and
/// saved in the inspector.
/// </summary>
[System.Serializable]
public class RoadShoulderTextureAttribute
{
    public Rect textureRect;
    public float shoulderWidth;
    public float angle;
    public float textureLen=32;
    public bool isFlipX=false;
    public bool isFlipY=false;
}
