/*
 * A lazily created singleton panel that keeps a pool of tip items for each GameTipType. The static
 * Show overloads activate the panel and forward to the private Init overloads. Those get a free
 * item from GetGameTipItem, which reuses an unused pooled item of that type or clones the prefab
 * listed in gameTipAttrs. SetShowGameTip then marks the item used and gives it a callback that
 * frees and hides it when its animation ends. The 提示字 type skips the pool and goes to
 * UPanelManager.ShowTips. Upgrade and fight-power tips each keep one shared item, so repeated
 * calls refresh the visible animation instead of stacking new copies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*
 * 游戏内通用提示面板
 */

public class GameTipsPanel : MonoBehaviour
{    
    private static GameTipsPanel _instance;

    /// <summary>
    /// Builds the panel through UIScene when none exists and re-activates it on every read, so any
    /// static call made through Instance also shows the panel.
    /// </summary>
    public static GameTipsPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UIScene.instance.CreateGameTipsPanel();
            }
            _instance.gameObject.SetActive(true);
            return _instance;
        }
    }


    public List<GameTipAttr> gameTipAttrs;

    /// <summary>
    /// Every new clone gets its own controller entry, so several entries can share one type, and
    /// lookups scan all of them.
    /// </summary>
    private List<GameTipItemController> curGameTipList = new List<GameTipItemController>();

    public class GameTipItemController
    {
        public GameTipType gameTipeType;
        public List<GameTipItem> gameTipItems=new List<GameTipItem>();
    }

    /// <summary>
    /// Each of these holds the item currently playing its animation; it is reused while its
    /// GameObject stays active.
    /// </summary>
    private GameTipItem upgradeTipItem;
    private GameTipItem fightUpTipItem;

    /// <summary>
    /// 显示锚点提示
    /// </summary>
    public static void Show(GameTipType tipType, string tipWord, Vector3 anchorPosV3)
    {
        if (!Instance.gameObject.activeSelf)
            Instance.gameObject.SetActive(true);
        Instance.Init(tipType, tipWord, anchorPosV3);
    }

    /// <summary>
    /// 显示按类型提示语
    /// </summary>
    /// <param name="beLanguageWord">为false则直接填文本</param>
    public static void Show(GameTipType tipType, string tipWord = "", bool beLanguageWord = true)
    {
        // Plain text is translated through ULanguageManager when beLanguageWord is true and goes
        // straight to the manager's tip display; the pool is not touched.
        if (tipType == GameTipType.提示字)
        {
            USingletonMono<UPanelManager>.Instance.ShowTips(beLanguageWord? ULanguageManager.GetString(tipWord) : tipWord);
            return;
        }

        if (!Instance.gameObject.activeSelf)
            Instance.gameObject.SetActive(true);
        Instance.Init(tipType, tipWord);
    }

    /// <summary>
    /// 显示自动增加的战力提示   因为进阶回改变战力所以提示升级
    /// </summary>
    public static void ShowUpgradeTip(GameTipType tipType, int fight1, int fight2)
    {
        if (!Instance.gameObject.activeSelf)
            Instance.gameObject.SetActive(true);
        Instance.Init(tipType, fight1, fight2);
    }

    /// <summary>
    /// 清楚特效
    /// </summary>
    public static void Clear()
    {
        // Reading Instance creates and activates the panel if there is none, so this check does
        // not skip the call.
        if (Instance != null)
        {
            Instance.OnClear();
        }

        TipsPanel[] chis = USingletonMono<UPanelManager>.Instance.TipRoot.GetComponentsInChildren<TipsPanel>();
        for (int i = 0; i < chis.Length; i++)
        {
            chis[i].SetDestroy();
        }
    }

    public static void ClearFightUpAni()
    {
        if (Instance == null)
            return;

        if (Instance.fightUpTipItem != null && Instance.fightUpTipItem.gameObject.activeSelf)
        {
            Instance.fightUpTipItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Registers the scene copy so the getter returns it instead of building another one.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    void OnDestory()
    {
        _instance = null;
    }

    /// <summary>
    /// 清除所有显示的效果
    /// </summary>
    void OnClear()
    {
        // Frees and hides every pooled item, so the next GetGameTipItem can hand out any of them
        // again.
        int count = curGameTipList.Count;
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < curGameTipList[i].gameTipItems.Count; j++)
            {
                curGameTipList[i].gameTipItems[j].beHasUse = false;
                curGameTipList[i].gameTipItems[j].gameObject.SetActive(false);
            }
        }
    }

    void Init(GameTipType tipType,string tip)
    {
        GameTipItem curTipItem = GetGameTipItem(tipType);
        SetShowGameTip(curTipItem, tip);
    }
    void Init(GameTipType tipType, string tip,Vector3 anchorPosV3)
    {
        GameTipItem curTipItem = GetGameTipItem(tipType);
        RectTransform curTipItemRect = curTipItem.GetComponent<RectTransform>();
        // Only x and y are replaced; the item keeps its current anchored z.
        curTipItemRect.anchoredPosition3D = new Vector3(anchorPosV3.x, anchorPosV3.y, curTipItemRect.anchoredPosition3D.z);
        SetShowGameTip(curTipItem, tip);
    }

    void Init(GameTipType tipType, int num,int num1)
    {
        // Both upgrade types share one item fetched under 升级成功. A new item is taken and the sound
        // is played only when none is showing. For example, two quick 升级成功 calls play the sound
        // once, and the second call only updates the numbers.
        if (tipType == GameTipType.升级成功 || tipType == GameTipType.进阶成功)
        {
            if (upgradeTipItem == null || !upgradeTipItem.gameObject.activeSelf)
            {
                upgradeTipItem = GetGameTipItem(GameTipType.升级成功);
                SetShowGameTip(upgradeTipItem, "");
                string[] audios = new string[1];
                audios[0] = "UI_升级_动画字";
                USoundManager.Play(audios);
            }
            if (upgradeTipItem.GetComponent<UpgradeAniController>())
            {
                // Passing true for 进阶成功 makes UpgradeAniController pick its other word sprite.
                upgradeTipItem.GetComponent<UpgradeAniController>().ShowUpFightAni(tipType==GameTipType.进阶成功, num, num1);
            }
        }
        else if (tipType == GameTipType.战力提升)
        {
            if (fightUpTipItem == null || !fightUpTipItem.gameObject.activeSelf)
            {
                fightUpTipItem = GetGameTipItem(tipType);
                SetShowGameTip(fightUpTipItem, "");
                string[] audios = new string[1];
                audios[0] = "UI_升级_动画字";
                USoundManager.Play(audios);
            }
            if (fightUpTipItem.GetComponent<UpgradeAniController>())
            {
                fightUpTipItem.GetComponent<UpgradeAniController>().ShowUpFightAni(false, num, num1);
            }
        }
    }

    void SetShowGameTip(GameTipItem tipItem, string tip)
    {
        tipItem.beHasUse = true;
        tipItem.gameObject.SetActive(true);
        // GameTipItem runs this callback once its animation finishes, which returns the item to
        // the pool. The number shown is always 0 here.
        tipItem.Init(() => { tipItem.beHasUse = false; tipItem.gameObject.SetActive(false); }, 0, tip);
    }

    /// <summary>
    /// 获取游戏内提示
    /// </summary>
    GameTipItem GetGameTipItem(GameTipType tipType)
    {
        // Returns the first unused item of the requested type, in the order the items were added.
        GameTipItem curTipItem = null;
        int count = curGameTipList.Count;
        for (int i = 0; i < count; i++)
        {
            if (curGameTipList[i].gameTipeType == tipType)
            {
                for (int j = 0; j < curGameTipList[i].gameTipItems.Count; j++)
                {
                    if (!curGameTipList[i].gameTipItems[j].beHasUse)
                    {
                        return curGameTipList[i].gameTipItems[j];
                    }
                }
            }
        }
        // No free item was found, so a new one is cloned; only a non-null clone is registered.
        curTipItem = CreatGameTipItem(tipType);
        if (curTipItem != null)
        {
            GameTipItemController curContro = new GameTipItemController();
            curContro.gameTipeType = tipType;
            curContro.gameTipItems.Add(curTipItem);
            curGameTipList.Add(curContro);
        }
        return curTipItem;
    }


    GameTipItem CreatGameTipItem(GameTipType tipType)
    {
        GameTipAttr tipAttr = GetGameTipAttr(tipType);
        // Requires gameTipAttrs to contain an entry for tipType.
        GameObject cloneTipItem = Instantiate(tipAttr.gameTip);
        cloneTipItem.SetActive(true);        
        // With worldPositionStays false, the prefab's local layout is kept relative to this panel.
        // The next line sets local z to 0 so the clone lies in the panel's plane.
        cloneTipItem.transform.SetParent(transform,false);
        cloneTipItem.transform.localPosition = new Vector3(cloneTipItem.transform.localPosition.x, cloneTipItem.transform.localPosition.y, 0);
        return cloneTipItem.GetComponent<GameTipItem>();

    }

    GameTipAttr GetGameTipAttr(GameTipType type)
    {
        // When several entries share a type, the first one wins.
        for (int i = 0; i < gameTipAttrs.Count; i++)
        {
            if (type == gameTipAttrs[i].tipType)
            {
                return gameTipAttrs[i];
            }
        }
        return null;
    }
}
