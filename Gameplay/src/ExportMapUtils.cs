/*
 * Exports the placed content of every MapRandom found under the scene's Managers/GroundManager
 * object, writing one XML file per map. ExportAll walks each map's content arrays and their
 * contents. It sends Fixed contents to Export_Fixed, which loads that content's road segment and
 * feeds the chosen build list and obstacle group's enemies into a shared ExportMapData through
 * MapExportDataHelper. Unless the export is forced, it is skipped when the last-write times of the
 * segment files and the GroundManager prefab match those stored in PlayerPrefs under MAP_PRE keys.
 * RefreshFileInfo records those times after a run.
 */
using System.IO;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using System.Xml;

public static class ExportMapUtils
{

	private static string MAP_PRE = "MAP_PRE_";
	private static string root_seg = Application.dataPath + "/Resources/Segments/";
	private static string root_ground = Application.dataPath + "/Prefab/Scene/关卡模式/GroundManager.prefab";

	//文件信息是否变化
	private static bool IsFileChanged(){

		var dir = new DirectoryInfo(root_seg);
		var fileinfo = dir.GetFiles();
		foreach(FileInfo file in fileinfo){
			if (!PlayerPrefs.GetString(MAP_PRE + file.Name, "").Equals ( file.LastWriteTime.ToString())) { 
				return true;
			}
		}

		var fileground = new FileInfo (root_ground);
		return !fileground.LastWriteTime.ToString().Equals ( PlayerPrefs.GetString (MAP_PRE + fileground.Name));

	}

	//刷新文件信息
	private static void RefreshFileInfo(){

		var dir = new DirectoryInfo(root_seg);
		var fileinfo = dir.GetFiles();
		foreach(FileInfo file in fileinfo){
			PlayerPrefs.SetString(MAP_PRE + file.Name,file.LastWriteTime.ToString());
		}

		var fileground = new FileInfo (root_ground);
		PlayerPrefs.SetString(MAP_PRE + fileground.Name,	fileground.LastWriteTime.ToString());
	}


	/// <summary>
	/// Returns at once; the export runs on a BackgroundWorker thread, with isForceExport passed as
	/// the worker argument.
	/// </summary>
	public static void ExportAll_Sync(bool isForceExport){

		var ps = new System.ComponentModel.BackgroundWorker ();
		ps.DoWork += new System.ComponentModel.DoWorkEventHandler ((object sender, System.ComponentModel.DoWorkEventArgs e) =>  {
			ExportAll((bool)e.Argument);
		});

		ps.RunWorkerAsync (isForceExport);
	}


	public static void ExportAll(bool isForceExport)
	{
		// Export needs a scene containing Managers/GroundManager; without it, the error is logged
		// and nothing is written.
		var gm = GameObject.Find ("Managers/GroundManager");
		if (null == gm) {
			HowinLog.Error(string.Format("请在Test场景下执行"));
			return;
		}

		if (!isForceExport && !IsFileChanged ()) {
			return;
		}
			

		MapRandom[] scenes = gm.GetComponentsInChildren<MapRandom>();
		for(int i = 0;scenes != null && i<scenes.Length;i++){
			Export(scenes[i]);	
		}

		RefreshFileInfo ();
		HowinLog.Error ("地图信息导出成功");
	}

	/// <summary>
	/// Each map gets a fresh, initialised ExportMapData. Exceptions are logged here, so one failing
	/// map does not stop the others.
	/// </summary>
	private static void Export(MapRandom map)
	{
		try{
		ExportMapData data = new ExportMapData ();
		MapExportDataHelper.Initalize (data);
		MapContentArr[] mca = map.mapContentArrList;
		for (int j = 0; mca != null && j < mca.Length; j++) {
			Export (mca[j],data);
		}

		// For a map named "A" the output is Assets/Resources/PreloadingData/A.xml.
		DataSerializeManager.SaveToFile(string.Concat(("Assets/" + "Resources/PreloadingData/"), map.name, ".xml"), data);
		}catch(Exception e){
			HowinLog.Error(e);
		}
	}

	private static void Export(MapContentArr scene,ExportMapData data)
	{
		int sceneId = scene.SceneID;
		MapContent[] cs = scene.mapContents;
		for (int j = 0; cs != null && j < cs.Length; j++) {
			Export (sceneId,cs[j],data);
		}
	}

	/// <summary>
	/// Only Fixed contents add data; Pickup_Fixed and other types produce nothing.
	/// </summary>
	private static void Export(int sceneId,MapContent content,ExportMapData data){
		switch(content.type){
		case MapType.Fixed:
			Export_Fixed (sceneId, content,data);
			break;
		case MapType.Pickup_Fixed:
			break;
		}
			
	}


	/// <summary>
	/// decorationID and obstacleID are 1-based indices, with 0 or less meaning none. For example,
	/// decorationID 2 selects road.builds[1]. A too-large decorationID logs and returns before any
	/// enemies are added.
	/// </summary>
	private static void Export_Fixed(int sceneId,MapContent content,ExportMapData data){

		SegmentSequence road = __ReadSegment(sceneId,content.mapID);

		if (content.decorationID > 0 && content.decorationID > road.builds.Length) {
			HowinLog.Error (string.Format("sceneId = {0}, mapId = {1}, decorationID = {2}",sceneId,content.mapID,content.decorationID));
			return;
		}

		BuildInfoData[] builds = content.decorationID > 0 ? road.builds[content.decorationID - 1].buildList : null;

		MapExportDataHelper.CalculateBuild (data, builds);


		if (content.obstacleID > 0 && content.obstacleID > road.obstacles.Length) {
			HowinLog.Error (string.Format("sceneId = {0}, mapId = {1}, obstacleId = {2}",sceneId,content.mapID,content.obstacleID));
			return;
		}
		var group = content.obstacleID > 0 ? road.obstacles[content.obstacleID - 1] : null;
		if (null == group)
			return;
		MapExportDataHelper.CalcuateEnemy (data, group.enemys);


	}


	/// <summary>
	/// Scene 3, road 5 loads "Road_3_5". A null result, with an error logged, means the segment is
	/// missing or is not a SegmentSequence.
	/// </summary>
	private static SegmentSequence __ReadSegment(int sceneID,int roadID){
		string path = "Road_" + sceneID + "_" + roadID;
		Segment s = AssetManager.LoadRoadSystemSegment(path);
		if (s == null)
		{
			HowinLog.Error(string.Format(path + "不存在"));
			return null;
		}
		SegmentSequence sequence = s as SegmentSequence;
		if (null == sequence)
		{
			HowinLog.Error(string.Format(path + "类型与SegmentSequence类型不匹配"));
			return null;
		}
		return sequence;
	}




}
