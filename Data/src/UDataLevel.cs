/*
 * Describes one level row and flattens it into string entries for the UDataBase key/value store.
 * Plain fields keep the text or numbers they were given. The drop-item and reward-id lists arrive
 * as raw text and become int arrays only when InitValues runs. InitValues therefore has to be
 * called after the raw text is filled in and before anyone reads levelDropItems or levelRewardsId.
 * Numbers are written with ToString and strings are passed as they stand.
 */
using UnityEngine;

public class UDataLevel : UDataBase
{
	public const string levelId_关卡ID = "levelId";
	public const string levelDes_关卡描述 = "levelDes";
	public const string levelDropItems_关卡掉落 = "levelDropItems";
	public const string levelRewardsId_过关奖励 = "levelRewardsId";
	public const string levelRewardsNum_过关奖励物品数量 = "levelRewardsNum";
	public const string levelDesIcon_关卡描述图片名 = "levelDesIcon";
	public const string starConditions_星级条件 = "starConditions";
	public const string levelType_关卡类型 = "levelType";
	public const string levelTarget_目标数量 = "levelTarget";
	public const string bgType_背景类型 = "bgType";
	public const string levelHard_关卡难度 = "levelHard";
	public const string sceneType_关卡场景类型 = "sceneType";
	public const string weatherType_关卡天气 = "weatherType";
	public const string levelLight_关卡光照 = "levelLight";

	/// <summary>
	/// MIN_ID and MAX_ID bound the level id band, 10000 to 10999, which is 1000 ids; the sibling
	/// classes here use 1000–1999, 5000–5999 and 6000–6999, so no band overlaps another.
	/// </summary>
	public const int MIN_ID = 10000;
	public const int MAX_ID = 10999;

	//################ ID关卡ID ################
	private int m_levelId;
	public int levelId{get{return m_levelId;} set{m_levelId = value;}}

	//################ NAME关卡描述 ################
	private string m_levelDes;
	public string levelDes{get{return m_levelDes;} set{m_levelDes = value;}}

	//################ TEXT关卡掉落 ################
	private string m_s_levelDropItems;
	/// <summary>
	/// Raw text form of the drop list. InitValues stores it under the literal key
	/// "_s_levelDropItems" and also parses it, so the key written is not the levelDropItems_关卡掉落
	/// constant.
	/// </summary>
	private string _s_levelDropItems{get{return m_s_levelDropItems;} set{m_s_levelDropItems = value;}}
	private int[] m_levelDropItems;
	/// <summary>
	/// Rebuilt from _s_levelDropItems on every InitValues call, so an array assigned here
	/// beforehand is replaced.
	/// </summary>
	public int[] levelDropItems{get{return m_levelDropItems;} set{m_levelDropItems = value;}}

	//################ TEXT过关奖励 ################
	private string m_s_levelRewardsId;
	/// <summary>
	/// Raw text of the reward ids, handled the same way as the drop list: stored under
	/// "_s_levelRewardsId" and parsed into levelRewardsId.
	/// </summary>
	private string _s_levelRewardsId{get{return m_s_levelRewardsId;} set{m_s_levelRewardsId = value;}}
	private int[] m_levelRewardsId;
	public int[] levelRewardsId{get{return m_levelRewardsId;} set{m_levelRewardsId = value;}}

	//################ NAME过关奖励物品数量 ################
	private string m_levelRewardsNum;
	/// <summary>
	/// Unlike levelRewardsId, the reward counts stay one unparsed string, and nothing here splits
	/// them into per-id counts.
	/// </summary>
	public string levelRewardsNum{get{return m_levelRewardsNum;} set{m_levelRewardsNum = value;}}

	//################ NAME关卡描述图片名 ################
	private string m_levelDesIcon;
	public string levelDesIcon{get{return m_levelDesIcon;} set{m_levelDesIcon = value;}}

	//################ NAME星级条件 ################
	private string m_starConditions;
	public string starConditions{get{return m_starConditions;} set{m_starConditions = value;}}

	//################ ID关卡类型 ################
	private int m_levelType;
	public int levelType{get{return m_levelType;} set{m_levelType = value;}}

	//################ ID目标数量 ################
	private int m_levelTarget;
	public int levelTarget{get{return m_levelTarget;} set{m_levelTarget = value;}}

	//################ ID背景类型 ################
	private int m_bgType;
	public int bgType{get{return m_bgType;} set{m_bgType = value;}}

	//################ ID关卡难度 ################
	private int m_levelHard;
	public int levelHard{get{return m_levelHard;} set{m_levelHard = value;}}

	//################ ID关卡场景类型 ################
	private int m_sceneType;
	public int sceneType{get{return m_sceneType;} set{m_sceneType = value;}}

	//################ ID关卡天气 ################
	private int m_weatherType;
	public int weatherType{get{return m_weatherType;} set{m_weatherType = value;}}

	//################ NAME关卡光照 ################
	private string m_levelLight;
	public string levelLight{get{return m_levelLight;} set{m_levelLight = value;}}


	/// <summary>
	/// Writes id and name first, then each field in declaration order. Each list is stored as raw
	/// text right before it is parsed, so the parse works on the same string that was stored.
	/// </summary>
	public override void InitValues()
	{
		this.AddValue("id", id.ToString());
		this.AddValue("name", this.name);
		this.AddValue(UDataLevel.levelId_关卡ID, this.levelId.ToString());
		this.AddValue(UDataLevel.levelDes_关卡描述, this.levelDes);
		this.AddValue("_s_levelDropItems", this._s_levelDropItems);
		this.levelDropItems = this.ParseToIntArray(this._s_levelDropItems);
		this.AddValue("_s_levelRewardsId", this._s_levelRewardsId);
		this.levelRewardsId = this.ParseToIntArray(this._s_levelRewardsId);
		this.AddValue(UDataLevel.levelRewardsNum_过关奖励物品数量, this.levelRewardsNum);
		this.AddValue(UDataLevel.levelDesIcon_关卡描述图片名, this.levelDesIcon);
		this.AddValue(UDataLevel.starConditions_星级条件, this.starConditions);
		// Int fields go through ToString with no format, so a level type of 3 is stored as "3".
		this.AddValue(UDataLevel.levelType_关卡类型, this.levelType.ToString());
		this.AddValue(UDataLevel.levelTarget_目标数量, this.levelTarget.ToString());
		this.AddValue(UDataLevel.bgType_背景类型, this.bgType.ToString());
		this.AddValue(UDataLevel.levelHard_关卡难度, this.levelHard.ToString());
		this.AddValue(UDataLevel.sceneType_关卡场景类型, this.sceneType.ToString());
		this.AddValue(UDataLevel.weatherType_关卡天气, this.weatherType.ToString());
		this.AddValue(UDataLevel.levelLight_关卡光照, this.levelLight);
	}
}
