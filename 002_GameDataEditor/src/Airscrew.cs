/*
 * Spins this transform about its local Z axis, faster as the root Helicopter's powerValue rises.
 */
using UnityEngine;

public class Airscrew : MonoBehaviour
{
    public float maxSpeed = 2000;
    Helicopter helicopter;
    float nowSpeed = 0;
    void Start()
    {
        if (transform.root.GetComponent<Helicopter>() != null)
        {
            helicopter = transform.root.GetComponent<Helicopter>();
        }
    }

    void Update()
    {
        // Power 0.5 gives 0.55 × 2000 = 1100 degrees per second, and power of about 0.91 or more
        // reaches maxSpeed.
        nowSpeed = Mathf.Clamp(helicopter.powerValue * 1.1f , 0, 1) * maxSpeed;
        transform.Rotate(0, 0, nowSpeed * Time.deltaTime);
    }
}
