/*
 * Plays audioName delay seconds after each enable, cancels a pending play on disable, and can also
 * stop the sound at that point.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {
    public string audioName;
    public bool stopOnDisable = false;
	// Play this audio automatically.
	public float delay = 0;

	public void OnEnable(){
		Invoke("Play",delay);
	}

	private void Play () {
        USoundManager.Play(audioName);
	}
	
    public void OnDisable(){
        // CancelInvoke drops a play that is still pending, so disabling before the delay ends
        // plays nothing.
        CancelInvoke();
        if (stopOnDisable)
        {
            if (USoundManager.IsPlaying(audioName))
                USoundManager.Stop(audioName);
        }
    }
}
