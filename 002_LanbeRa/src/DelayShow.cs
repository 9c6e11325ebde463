using UnityEngine;

public class DelayShow : MonoBehaviour {

    public GameObject[] showList;
    public float delay = 0;
    public Transform parent;

    void Awake()
    {

    }

    void OnEnable()
    {

        // Everything is hidden first, so on every enable the list appears only after the delay.
        for (int i = 0; i < showList.Length; i++)
        {
            showList[i].SetActive(false);
        }
        // The delay runs on BackgroundWorker, so disabling this object does not cancel Show.
        BackgroundWorker.Instance.Play(delay, Show);
    }

    void Show()
    {
        for (int i = 0; i < showList.Length; i++)
        {
            showList[i].SetActive(true);
        }
    }

    public void OnDisable()
    {
        for (int i = 0; i < showList.Length; i++)
        {
            showList[i].SetActive(false);
        }
    }
}
