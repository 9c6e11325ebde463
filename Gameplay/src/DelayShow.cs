using UnityEngine;

public class DelayShow : MonoBehaviour {

    public GameObject[] showList;
    public float delay = 0;
    public Transform parent;
    private int showToken;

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
        // The delay runs on BackgroundWorker, which a disable does not stop, so OnDisable moves the
        // token on and a callback from before it is ignored.
        int token = ++showToken;
        BackgroundWorker.Instance.Play(delay, () =>
        {
            if (token == showToken)
            {
                Show();
            }
        });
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
        showToken++;
        for (int i = 0; i < showList.Length; i++)
        {
            showList[i].SetActive(false);
        }
    }
}
