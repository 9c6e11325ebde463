/*
 * Decides whether a new action may interrupt the current one, using a table of listed actions and
 * the actions allowed to break them.
 */
using UnityEngine;

/// <summary>
/// 角色技能打断管理
/// </summary>
public class NewActionEventBreakAction : MonoBehaviour {
    public ActionEventBreakConfig[] actionEventBreakConfig;
    
    /// <summary>
    /// Only the first entry whose name equals curActionName is used. It allows the break only if
    /// newActionName is in its list, and an action with no entry can always be broken. Example: an
    /// entry "Attack" with list ["Dodge"] lets Dodge interrupt Attack but not Jump; an empty list
    /// blocks every break.
    /// </summary>
    public bool CheckCanBreak(string curActionName, string newActionName)
    {
        for (int i = 0; i < actionEventBreakConfig.Length; i++)
        {
            // Equals here is object.Equals, which compares strings by value and treats two nulls
            // as equal.
            if (Equals(curActionName, actionEventBreakConfig[i].actionEventName))
            {
                for (int j = 0; j < actionEventBreakConfig[i].canBreakActionEventName.Length; j++)
                {
                    //当前行为可以被新技能打断，返回TRUE
                    if (Equals(newActionName, actionEventBreakConfig[i].canBreakActionEventName[j]))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        return true;
    }

    [System.Serializable]
    public class ActionEventBreakConfig
    {
        [HowinInspectorLabel("不可被打断状态")] public string actionEventName;
        public string[] canBreakActionEventName;
    }
}
