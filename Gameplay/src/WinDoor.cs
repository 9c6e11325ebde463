/*
 * Runs a level-end door. As the player nears along z, the door claims GameControl's curDoor slot
 * and plays the SheepDoor animation once. On first contact with the Player layer, it kills all
 * enemies, flags the win and starts the win camera half a second later.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

public class WinDoor : MonoBehaviour
{
    public float activeDis = 30f;

    public Animator anim;
    public GameObject left, right;
    bool isOpen;

    bool isTrigger = false;
    public  void OnEnable()
    {
        isTrigger = false;
        left.transform.localRotation = Quaternion.Euler(new Vector3(0, 00, 0));
        right.transform.localRotation = Quaternion.Euler(new Vector3(0, -00, 0));

        isOpen = false;
    }

    public void Update()
    {
        // The z gap is signed, so a door the player has already passed also qualifies. With
        // activeDis 30, the door claims the slot below a gap of 60 and opens below 30.
        if (GameControl.Instance.curDoor == null && this.transform.position.z - PlayerControl.Instance.transform.position.z < activeDis + 30)
        {
            GameControl.Instance.curDoor = this;
        }


        if (!isOpen && PlayerControl.Instance != null && transform.position.z - PlayerControl.Instance.transform.position.z < activeDis)
        {
            anim.Play("SheepDoor");
            isOpen = true;
        }
    }

    private static BackgroundWorker.DelayRunMethod bt;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player") && !isTrigger)
        {
            isTrigger = true;

            EnemyManager.Instance.KillAll();
            GameControl.Instance.isGameWin = true;
            TSingleton<BackgroundWorker>.Instance.Play(.5f, () => GameControl.Instance.PlayGameWinCamera());
        }
    }
    public void OnDisable()
    {
        GameControl.Instance.curDoor = null;
    }
}
