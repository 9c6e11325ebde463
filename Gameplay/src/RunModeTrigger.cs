/*
 * Trigger volume under a RunModeContainer. The first time a collider on the Player layer enters
 * it, an Enter trigger shows the container's enemies and an Exist trigger hides them.
 */
using UnityEngine;
public enum RunModeTriggerType
{
    Enter = 0,
    Exist = 1,
}

[RequireComponent(typeof(BoxCollider))]
public class RunModeTrigger : MonoBehaviour
{
    public RunModeTriggerType curType;
    public RunModeContainer container;

    public void Awake()
    {
        // The container is looked up on the parent transform, so the trigger needs a parent that
        // has a RunModeContainer.
        container = gameObject.transform.parent.GetComponent<RunModeContainer>();
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Player") && !isTrigger)
        {
            if (curType == RunModeTriggerType.Enter)
            {
                container.ShowEnemy();
                isTrigger = true;
            }
            else if(this.curType == RunModeTriggerType.Exist)
            {
                container.HideEnemy();
                isTrigger = true;
            }
        }
    }
    /// <summary>
    /// Set on the first Player entry and never cleared, so each trigger fires at most once.
    /// </summary>
    bool isTrigger = false;
}
