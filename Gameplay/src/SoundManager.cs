/*
 * Keeps the current and previous background music names statically, so PlayBgm can stop the old
 * track first and ResumeLastBgm can replay the earlier one.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static string curPlayeBgmName;
    public static string lastPlayBgmName;

    void Start()
    {
      USoundManager.LoadScene("Game");
    }

    public static void PlayBgm(string name)
    {
        StopBgm();
        if(!USoundManager.IsPlaying(name))
            USoundManager.Play(name);
        // Shifting the names means two ResumeLastBgm calls switch between two tracks.
        lastPlayBgmName = curPlayeBgmName;
        curPlayeBgmName = name;
    }

    public static void ResumeLastBgm()
    {
        PlayBgm(lastPlayBgmName);
    }


    public static void StopBgm()
    {
        if (USoundManager.IsPlaying(curPlayeBgmName))
            USoundManager.Stop(curPlayeBgmName);
    }

    public static void PlayBossBgm()
    {
        PlayBgm("BOSS_BGM");
    }
	
	public void OnApplicationFocus( bool focus )
	{
	}
}
