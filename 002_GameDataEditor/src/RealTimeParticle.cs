/*
 * Keeps a ParticleSystem moving while the game's time scale is near zero by stepping it by real
 * frame time each Update.
 */
using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{
    public bool useUnscaleDelta = true;
    ParticleSystem _particle;
    float _deltaTime = 0;
    float _timeAtLastFrame = 0;
    public void Reset()
    {
        GetRequireComponent();
    }
    void Awake()
    {
        if (_particle == null)
        {
            GetRequireComponent();
        }
    }
    void GetRequireComponent()
    {
        _particle = GetComponent<ParticleSystem>();
    }
    void Update()
    {
        if (_particle == null)
            return;

        if (useUnscaleDelta)
        {
            _deltaTime = Time.unscaledDeltaTime;
        }
        else
        {
            // _timeAtLastFrame is updated only here, so the first step spans from startup.
            _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
            _timeAtLastFrame = Time.realtimeSinceStartup;
        }

        // Time scales below 0.000001 count as paused.
        if (Mathf.Abs(Time.timeScale) < 0.000001)
        {
            // Advances without children and without restarting.
            _particle.Simulate(_deltaTime, false, false);
            _particle.Play();
        }
    }
}
