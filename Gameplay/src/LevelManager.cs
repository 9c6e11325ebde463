using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public UDataLevel curLevelData;

    public void LoadLevelInfo(int id)
    {
        // Same 10000 offset as GameControl, e.g. id 2 reads record 10002.
        curLevelData = UDataManager.GetValueById<UDataLevel>(id + 10000);
    }
    
    // Update is called once per frame
    public void Update()
    {
       
    }
}
