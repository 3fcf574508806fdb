/*
 * Plays two looping engine sounds on the vehicle and crossfades between them by speed. Start adds
 * both AudioSources. Each frame, Update reads the VehicleController's throttle axis and rigidbody
 * speed to set the high clip's pitch and both volumes. Both sounds are muted while
 * TimeManager.scale is 0.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour {
    public AudioClip lowClip;
    public AudioClip hightClip;
    AudioSource motoSound;
    AudioSource runSound;
    VehicleController car;
    public float motoPitch = 0.6f;
    public float maxPitch = 0.6f;

    void Start()
    {
        motoSound = this.gameObject.AddComponent<AudioSource>();
        runSound = this.gameObject.AddComponent<AudioSource>();
        motoSound.clip = lowClip;
        runSound.clip = hightClip;
        // A blend of 0.5 places each source halfway between 2D and 3D sound.
        runSound.spatialBlend = 0.5f;
        motoSound.spatialBlend = 0.5f;

        motoSound.loop = true;
        runSound.loop = true;

        motoSound.Play();
        runSound.Play();
        motoSound.pitch = motoPitch;
        car = this.GetComponent<VehicleController>();
    }
    float pitch = 0;
    void Update() {
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(car.ThrottleAxisName) != 0)
        {
            pitch = Mathf.MoveTowards(pitch, maxPitch, Time.deltaTime);
            // Pitch follows speed. At 3 units/s with maxPitch 0.6 it is 0.3, so both volumes head
            // toward 0.5. At 6 or more, the high clip heads to full volume and the low clip to
            // silence.
            pitch = Mathf.Clamp(car.rigibody.velocity.magnitude * 0.1f, 0f, maxPitch);
            runSound.volume = Mathf.MoveTowards(runSound.volume, (pitch) / maxPitch, Time.deltaTime);
            motoSound.volume = Mathf.MoveTowards(motoSound.volume, 1- pitch / maxPitch, Time.deltaTime);
        }
        else
        {
            // With no throttle, the low clip returns to full volume and the high clip fades out,
            // each changing by at most 1 per second.
            motoSound.volume = Mathf.MoveTowards(motoSound.volume, 1, Time.deltaTime);
            runSound.volume = Mathf.MoveTowards(runSound.volume,  0, Time.deltaTime);
            pitch = Mathf.MoveTowards(pitch, 0, Time.deltaTime);

        }

        runSound.pitch = pitch;

        if(TimeManager.scale == 0)
        {
            runSound.volume = 0;
            motoSound.volume = 0;
        }

    }
}
