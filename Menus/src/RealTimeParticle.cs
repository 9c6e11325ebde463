/*
 * Steps the attached particle system by unscaled frame time whenever time scale is near zero, so
 * it keeps animating during a pause.
 */
using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{
	private ParticleSystem _particle;
	void Awake(){
		_particle = GetComponent<ParticleSystem> ();
	}

	void Update(){
		if (_particle == null)
			return;
		if (Mathf.Abs(Time.timeScale) < 0.000001f)
		{
			_particle.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
