/*
 * Plays one of two UI sound clips chosen by the SoundType argument; any other value plays nothing.
 */
using UnityEngine;

public class PlaySoundByAnim : MonoBehaviour {
	public void PlayUISound(SoundType type){
		switch(type){
		case SoundType.Boss名字:
			USoundManager.Play ("UI_BOSS_名字");
			break;
		case SoundType.Boss名字底:
			USoundManager.Play ("UI_BOSS_名字底");
			break;
		}
	}
}
