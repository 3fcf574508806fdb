// Stand-in for Realistic Car Controller's RCCCarControllerV2 and RCCTruckTrailer and for DW_BoatController:
// vehicle physics is not simulated; the values the game and the host set are kept.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    Rigidbody rigid;
    public Rigidbody Rigid { get { if (rigid == null) rigid = GetComponent<Rigidbody>(); return rigid; } set { rigid = value; } }
    public bool canControl = true;
    public float speed, maxspeed = 220f, steerAngle = 40f, EngineRPM, maxEngineRPM = 7000f;
    public float steerInput, motorInput;

    // A child object carrying a new AudioSource, as the controller makes for each of its sounds.
    public AudioSource CreateAudioSource(string audioName, float minDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        var go = new GameObject(audioName);
        go.transform.SetParent(transform, false);
        var source = go.AddComponent<AudioSource>();
        source.minDistance = minDistance;
        source.volume = volume;
        source.clip = audioClip;
        source.loop = loop;
        if (playNow) source.Play();
        if (destroyAfterFinished && audioClip != null) Destroy(go, audioClip.length);
        return source;
    }
}

public class RCCTruckTrailer : MonoBehaviour
{
    public bool AddForce;
}

public class DW_BoatController : MonoBehaviour
{
    Rigidbody rigid;
    public Rigidbody Rigid { get { if (rigid == null) rigid = GetComponent<Rigidbody>(); return rigid; } set { rigid = value; } }
    public bool canControl = true;
    public float MovementSpeed;
}
