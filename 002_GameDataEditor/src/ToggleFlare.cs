/*
 * Alternating red and blue lens-flare beacon. ToggleLight switches it on or off. While on, Update
 * shows only the current colour, holds full brightness for decreaseTime seconds, then fades both
 * flares linearly toward zero. After redLightingTime seconds it swaps colours and restores the
 * original brightness.
 */
using UnityEngine;

public class ToggleFlare : MonoBehaviour
{

    public bool isOpen;

    public LensFlare redLight;
    public LensFlare blueLight;

    public float redLightingTime = 2f;
    public float decreaseTime = 1f;

    float timer;

    float redBrightness;
    float blueBrightness;

    float currentBrightness;

    bool isred = true;

    AudioSource soundEffect;
    VehicleType craneCar;

    // Use this for initialization
    void Start()
    {
        redLight.gameObject.SetActive(false);
        blueLight.gameObject.SetActive(false);

        // The inspector brightness values are kept as the full levels restored on each swap.
        redBrightness = redLight.brightness;
        blueBrightness = blueLight.brightness;

        craneCar = GetComponent<VehicleType>();

    }

    public void ToggleLight()
    {
        isOpen = !isOpen;

        // Resetting the timer makes a newly switched-on beacon start a full cycle; the flares
        // appear on the next Update.
        timer = 0;

        if (!isOpen)
        {
            redLight.gameObject.SetActive(false);
            blueLight.gameObject.SetActive(false);
        }
    }



    // Update is called once per frame
    public void Update()
    {

        if (isOpen)
        {
            timer += Time.deltaTime;

            if (timer > decreaseTime)
            {
                // The rate is redBrightness over the fade window; for example, a brightness of 1
                // with times 2 and 1 fades at 1 per second and reaches 0 at the swap, which needs
                // redLightingTime above decreaseTime.
                currentBrightness = Mathf.MoveTowards(redLight.brightness, 0, redBrightness / (redLightingTime - decreaseTime) * Time.deltaTime);

                // Both flares take the red flare's faded value, so blue follows red's level during
                // the fade.
                blueLight.brightness = currentBrightness;
                redLight.brightness = currentBrightness;
            }

            if (timer > redLightingTime)
            {
                isred = !isred;

                timer = 0;
                redLight.brightness = redBrightness;
                blueLight.brightness = blueBrightness;
            }

            redLight.gameObject.SetActive((isOpen && isred));
            blueLight.gameObject.SetActive((isOpen && !isred));
        }

    }
}
