/*
 * Drives speed-dependent wind effects for a boat: each frame while the ship can be controlled, it
 * reads the rigidbody's speed, maps it linearly onto a particle emission rate and switches trails
 * on or off. It also moves every wind particle system to a stored local position that matches the
 * active camera index. When control is lost, the rate is zeroed and trails are disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindControl : MonoBehaviour
{
    public Rigidbody targetRigidBody;
    public float currentSpeed;
    public float currentRequirdRate;

    public Vector2 speedRange;

    public float speedSlope;

    public Vector2 rateRangeLimit;

    [ContextMenu("FreshParticleSystemPositionValues")]
    public void FreshParticleSystemPositionValues()
    {
        if (currentTargetPositonIndex >= 0 && windParticleSystem.Length>0)
        {
            if (currentTargetPositonIndex >= targetPositions.Count)
            {
                targetPositions.Add(this.windParticleSystem[0].gameObject.transform.localPosition);
            }
            else
            {
                targetPositions[currentTargetPositonIndex] = this.windParticleSystem[0].gameObject.transform.localPosition;
            }
        }
    }
    public List<Vector3> targetPositions = new List<Vector3>();
    public List<TrailRenderer> trailRenders = new List<TrailRenderer>();

    public ParticleSystem[] windParticleSystem;

    public int currentTargetPositonIndex;

    public DW_BoatController ship;
    public CarParkGameRule gameRule;

    private void Start()
    {
        // Replaces any value assigned in the Inspector with the singleton.
        gameRule = CarParkGameRule.Instance;
    }
    // Update is called once per frame
    void Update()
    {
        if (ship.canControl)
        {
            currentSpeed = targetRigidBody.velocity.magnitude;

            // Below speedRange.x the boat counts as stopped, so emission is zero rather than
            // rateRangeLimit.x.
            if (currentSpeed < speedRange.x)
            {
                //静止
                currentRequirdRate = 0;
                ToggleTrailRenderEnable(false);
            
            }
            else
            {
                // Linear map with clamping. With speedRange (2,10), rateRangeLimit (5,45) and
                // speed 6: t=(6-2)/8=0.5, giving 5+0.5*40=25. Speeds of 10 or more clamp to 45.
                currentRequirdRate = rateRangeLimit.x + Mathf.Clamp01((currentSpeed - speedRange.x) / (speedRange.y - speedRange.x)) * (rateRangeLimit.y - rateRangeLimit.x);
                ToggleTrailRenderEnable(true);
            }
            SetParticleSystemRate(currentRequirdRate);

            //动态换摄像头对应的目标位置
            if (currentTargetPositonIndex != gameRule.cameraList.GetCameraIndex())
            {
                SetParticleSystemPositionIndex(gameRule.cameraList.GetCameraIndex());
            }
        }
        else
        {
            currentRequirdRate = 0;
            ToggleTrailRenderEnable(false);
        }
    }

    public void SetParticleSystemRate(float targetRate)
    {
        for (int i = 0; i < windParticleSystem.Length; i++)
        {
            // Sets the same rate on every system in the array.
            windParticleSystem[i].emissionRate = targetRate;
        }
    }

    public void SetParticleSystemPositionIndex(int targetIndex)
    {
        currentTargetPositonIndex = targetIndex;
        // Wraps the camera index (-1, no current vehicle, gives the last); targetPositions needs at least one entry.
        targetIndex = (targetIndex % targetPositions.Count + targetPositions.Count) % targetPositions.Count;
        for (int i = 0; i < windParticleSystem.Length; i++)
        {
            windParticleSystem[i].gameObject.transform.localPosition = targetPositions[targetIndex];
        }
    }

    public void ToggleTrailRenderEnable(bool flag)
    {
        for (int i = 0; i < trailRenders.Count; i++)
        {
            trailRenders[i].enabled = flag;
        }
    }
}
