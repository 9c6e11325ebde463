/*
 * Singleton that resolves path names to PathController instances and advances a PathTrackInfo
 * through a list of PathConfigData. Awake reads a name-to-resource index from the PathsName XML in
 * Resources. GetPathController instantiates a path prefab the first time its name is requested,
 * then caches it under the manager. GetMoveDirection can cross several paths in one frame, so
 * distance left over at the end of one path carries into the next. The static helpers rebuild or
 * edit that XML index on disk under Application.dataPath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class PathManager : MonoBehaviour
{
    private const string path = "Resources/Path";
    /// <summary>
    /// Maps a controller name to its index in pathControllerList; both collections grow together.
    /// </summary>
    private Dictionary<string, int> pathControllerName = new Dictionary<string, int>();
    private List<PathController> pathControllerList = new List<PathController>();
    /// <summary>
    /// Assigned in Awake, so the last manager to wake becomes the instance.
    /// </summary>
    public static PathManager mInstance;

    public static string PATH_RESOURCE = "Path/";
    Dictionary<string, string> pathsNameDic = new Dictionary<string, string>();

    private static string pathsNameXml = "PathsName.xml";
    public List<string> nameArray = new List<string>();
    void Awake()
    {
        mInstance = this;
        ReadPathsName();
    }
    private void ReadPathsName()
    {
        XmlDocument xmlDoc = new XmlDocument();
        // The PathsName asset must exist, because its text is read without a null check.
        TextAsset textAsset = (TextAsset)Resources.Load("Path/PathsName");
        xmlDoc.LoadXml(textAsset.text);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("PathName").ChildNodes;
        foreach (XmlElement xn in nodeList)
        {
            // Dictionary.Add throws if two entries share a name.
            pathsNameDic.Add(xn.GetAttribute("name"), xn.GetAttribute("path"));
        }
    }
    /// <summary>
    /// 获取当前移动方向
    /// </summary>
    /// <param name="pathData"></param>
    /// <returns></returns>
    public PathTrackInfo GetMoveDirection(PathTrackInfo pathTrackInfo, List<PathConfigData> pathDataList)
    {
        //速度为0不执行
        if (pathTrackInfo.curSpeed == 0 || pathTrackInfo.pathIndex >= pathDataList.Count) return pathTrackInfo;
        #region 确定移动范围
        // Distance budget for this frame: with curSpeed 10 and deltaTime 0.02, endDis is 0.2.
        float endDis = pathTrackInfo.curSpeed * Time.deltaTime;
        #endregion
        #region 统一路径移动
        // Each pass runs the current controller. The loop ends on a stop condition, once moveDis
        // reaches endDis, or after the last path ends; otherwise it advances to the next path.
        while (true)
        {
            // A null result means the name has no index entry or prefab; the error is logged and
            // the info returned unchanged.
            PathController pathController = GetPathController(pathDataList[pathTrackInfo.pathIndex].pathControllerName);
            if (pathController == null)
            {
                HowinLog.Error("pathControll为空");
                return pathTrackInfo;
            }
            // Reinitializes the controller only when beStartPath is set, which happens when the
            // info is new or a path has just ended.
            SetStartPath(pathTrackInfo, pathController, pathDataList[pathTrackInfo.pathIndex]);
            pathTrackInfo = pathController.GetMoveDirection(pathTrackInfo);

            //有停止条件不能到下一条路径
            if (pathTrackInfo.CheckStopMove())
            {
                break;
            }
            if (pathTrackInfo.moveDis >= endDis)
            {
                break;
            }
            //循环判断是否结束路径
            if (pathTrackInfo.beEndPath)
            {
                // Flags a start so the next pass's SetStartPath resets progress for the new path.
                pathTrackInfo.beEndPath = false;
                pathTrackInfo.beStartPath = true;
                if (pathDataList[pathTrackInfo.pathIndex].loopToPathIndex != -1)
                {
                    // Path 0 jumping to itself advances to the next path instead. Any other jump
                    // sets the index and returns at once, leaving the rest of the frame's distance
                    // unused. For example, index 2 with loopToPathIndex 0 returns with pathIndex
                    // 0.
                    if (pathTrackInfo.pathIndex == 0 && pathDataList[pathTrackInfo.pathIndex].loopToPathIndex == 0)
                    {
                        pathTrackInfo.pathIndex++;
                    }
                    else
                    {
                        pathTrackInfo.pathIndex = pathDataList[pathTrackInfo.pathIndex].loopToPathIndex;
                        return pathTrackInfo;
                    }
                }
                else
                {
                    pathTrackInfo.pathIndex++;
                }

                // Past the last path: the route is marked finished, and destruction depends on the
                // controller that just ended.
                if (pathTrackInfo.pathIndex >= pathDataList.Count)
                {
                    pathTrackInfo.beMoveEndPath = true;
                    if (pathController.beEndDestroy) pathTrackInfo.beEndDestroy = true;
                    break;
                }
                PathController pathControllerNext = GetPathController(pathDataList[pathTrackInfo.pathIndex].pathControllerName);
            }
        }
        #endregion
        return pathTrackInfo;
    }

    /// <summary>
    /// 获取路径控制器
    /// </summary>
    /// <param name="pathName"></param>
    /// <returns></returns>
    private PathController GetPathController(string pathName)
    {
        int index;
        if (pathControllerName.TryGetValue(pathName, out index))
        {
            return pathControllerList[index];
        }
        else
        {
            GameObject go = LoadPath(pathName);
            if (go == null)
            {
                HowinLog.Error("未找到路径" + pathName);
                return null;
            }
            PathController pc = Instantiate(go).GetComponent<PathController>();
            pc.name = pathName;
            // The index equals the count before the add, so the first controller gets index 0 and
            // the list and dictionary stay aligned.
            int length = pathControllerName.Count;
            pathControllerName.Add(pc.name, length);
            pathControllerList.Add(pc);
            // Parented under the manager, which keeps the cached instances in one place.
            pc.transform.SetParent(this.transform);
            return pc;
        }
    }
    /// <summary>
    /// 设置开始路径
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    /// <param name="mPathController"></param>
    /// <param name="pathData"></param>
    private void SetStartPath(PathTrackInfo pathTrackInfo, PathController mPathController, PathConfigData pathData)
    {
        // Converts the configured loop limit: 0 stays 0, -1 stays -1, and any other n becomes n-1,
        // so 3 becomes 2.
        if (pathTrackInfo.beStartPath)
        {
            if (pathData.pathLoopLimit == 0)
            {
                pathTrackInfo.pathLoopLimit = 0;
            }
            else
            {
                pathTrackInfo.pathLoopLimit = (pathData.pathLoopLimit == -1) ? pathData.pathLoopLimit : pathData.pathLoopLimit - 1;
            }
            pathTrackInfo.beStartPath = false;
            // Progress is reset before Init so the controller starts from the beginning of its
            // path.
            pathTrackInfo.curSamLen = 0;
            pathTrackInfo.movePercent = 0;
            mPathController.Init(pathTrackInfo);
        }
    }
    /// <summary>
    /// 加载路径
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private GameObject LoadPath(string name)
    {
        // Only names in the XML index can load. The 'as' cast yields null when the asset is not a
        // GameObject.
        if (pathsNameDic.ContainsKey(name))
        {
            string pathFullName = pathsNameDic[name];
            return Resources.Load(pathFullName) as GameObject;
        }
        return null;
    }
    /// <summary>
    /// Scans every prefab under Assets/Resources/Path recursively and records the file name as the
    /// key. The value is the path relative to Resources without an extension, the form
    /// Resources.Load uses. For example, .../Resources/Path/Level1/A.prefab gives name A and path
    /// Path/Level1/A.
    /// </summary>
    public static void RefeshPathManager()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("Path/PathsName");
        if (textAsset == null)
        {
            xmlDoc = CreateXML();
        }
        else
        {
            xmlDoc.LoadXml(textAsset.text);
        }

        string findPath = Application.dataPath + "/Resources/Path";
        try
        {
            //搜索文件夹
            string[] files = Directory.GetFiles(findPath, "*.prefab", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i];
                // Backslashes are converted so the paths match the forward-slash form of
                // Application.dataPath used below.
                string fullName = Path.ChangeExtension(file, null).Replace("\\", "/");
                string pathName = fullName.Replace(Application.dataPath + "/Resources/", "");

                string[] names = fullName.Split('/');
                string name = names[names.Length - 1];
                // An empty result from GetPath means the name is not yet indexed.
                if (GetPath(xmlDoc, name).Equals(""))
                {
                    AddNodeToXML(xmlDoc, name, pathName);
                }
                else
                {
                    UpdateNodeToXML(xmlDoc, name, pathName);
                }
            }
            Debug.LogError("保存路径成功");
        }
        catch (DirectoryNotFoundException)
        {
            Debug.Log("The path encapsulated in the " + findPath + "Directory object does not exist.");
            Directory.CreateDirectory(findPath);
        }
        SaveXML(xmlDoc);
    }
    /// <summary>
    /// Adds or updates a single index entry, then writes the whole file.
    /// </summary>
    public static void SavePath(string pathName, string pathLine)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("Path/PathsName");
        if (textAsset == null)
        {
            xmlDoc = CreateXML();
        }
        else
        {
            xmlDoc.LoadXml(textAsset.text);
        }
        string path = GetPath(xmlDoc, pathName);
        if (path.Equals(""))
        {
            AddNodeToXML(xmlDoc, pathName, pathLine);
        }
        else
        {
            UpdateNodeToXML(xmlDoc, pathName, pathLine);
        }
        SaveXML(xmlDoc);
    }
    public static XmlDocument CreateXML()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
        xmlDoc.AppendChild(xmlDoc.CreateElement("PathName"));
        return xmlDoc;
    }
    /// <summary>
    /// Returns an empty string when the name is absent. An entry whose path is empty is therefore
    /// treated as absent too.
    /// </summary>
    public static string GetPath(XmlDocument xmlDoc, string pathName)
    {
        string path = "";
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("PathName").ChildNodes;
        foreach (XmlElement xn in nodeList)
        {
            if (xn.GetAttribute("name") == pathName)
            {
                path = xn.GetAttribute("path");
                break;
            }
        }
        return path;
    }
    private static void AddNodeToXML(XmlDocument xml, string titleValue, string infoValue)
    {
        XmlNode rootNode = xml.SelectSingleNode("PathName");
        XmlElement xe = xml.CreateElement("IPath");
        xe.SetAttribute("name", titleValue);
        xe.SetAttribute("path", infoValue);
        rootNode.AppendChild(xe);
    }

    private static void UpdateNodeToXML(XmlDocument xml, string titleValue, string infoValue)
    {
        XmlNodeList nodeList = xml.SelectSingleNode("PathName").ChildNodes;
        foreach (XmlElement xn in nodeList)
        {
            if (xn.GetAttribute("name") == titleValue)
            {
                xn.SetAttribute("path", infoValue);
                break;
            }
        }
    }
    private static void SaveXML(XmlDocument xml)
    {
        // Writes to Assets/Resources/Path/PathsName.xml, the file that Awake loads as
        // Path/PathsName.
        xml.Save(Application.dataPath + "/Resources/Path/" + pathsNameXml);
    }
}
