/*
 * Plays a looping engine sound whose pitch and volume follow the sibling Helicopter's power value
 * each frame, starting silent and muting while TimeManager.scale is zero.
 */
using UnityEngine;

public class HelicopterAudioCtrl : MonoBehaviour
{
	public AudioClip audioClip;

	public float effect3D = 0.1f;

	private AudioSource audioSound;

	Helicopter helicopter;

	void Start ()
	{
		// Update reads this reference every frame, so a Helicopter component must sit on the same
		// object.
		helicopter = GetComponent<Helicopter> ();

		//Create AudioSource For Engine:
		audioSound = gameObject.AddComponent<AudioSource> ();
		audioSound.clip = audioClip;
		audioSound.volume = 0;
		audioSound.pitch = 0;
		audioSound.loop = true;
		audioSound.spatialBlend = effect3D;
		audioSound.Play ();
	}

	// Update is called once per frame
	void Update ()
	{

		// Power is scaled by 1.2 and clamped to 0–1, so 0.5 gives 0.6, and about 0.83 or more
		// gives 1.
		audioSound.pitch = Mathf.Clamp01 (helicopter.powerValue * 1.2f);
		audioSound.volume = Mathf.Clamp01 (helicopter.powerValue * 1.2f);
		// Only volume is zeroed here, so pitch keeps tracking power while time is stopped.
		if (TimeManager.scale == 0) {
			audioSound.volume = 0;
		}
	}
}
