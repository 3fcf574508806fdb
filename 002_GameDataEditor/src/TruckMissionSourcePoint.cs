using UnityEngine;

public class TruckMissionSourcePoint : MonoBehaviour
{
    [Header("挂载物实例")]
    public GetBodyNode trailInstance;
    public GetBodyNode trailPrefab;

    public CargoRandomSkin cargoSkin;
    public CargoRandomSkin cargoSkinInstance;

    void Start()
    {
        if (trailPrefab.gameObject.activeSelf)
        {
            trailPrefab.gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Showing always destroys any old trailer and builds a new one from the prefab, so the state
    /// resets.
    /// </summary>
    public void ToogleTrail(bool flag)
    {
        if (flag)
        {
            if (trailInstance != null)
            {
                DestoryTrail(trailInstance);
                trailInstance = null;
            }

            if (trailInstance == null)
            {
                trailInstance = GameObject.Instantiate(trailPrefab);
                trailInstance.transform.parent = null;
                trailInstance.transform.position = trailPrefab.transform.position;
                trailInstance.transform.rotation = trailPrefab.transform.rotation;

                CargoRandomSkin[] skins = trailInstance.parkAre.GetComponent<ConnectBodyToTruck>().body.GetComponentsInChildren<CargoRandomSkin>(true);

                // The last disabled CargoRandomSkin becomes the cargo that the crane shows later.
                for (int i = 0; i < skins.Length; i++)
                {
                    if (!skins[i].enabled)
                    {
                        cargoSkinInstance = skins[i];
                    }
                }
            }
        }

        if (trailInstance != null)
            if (trailInstance.gameObject.activeSelf != flag)
                trailInstance.gameObject.SetActive(flag);

        // Cargo stays hidden until the crane animation ends.
        ToggleCargo(false);

        if (trailInstance != null)
        {
            trailInstance.isActive = flag;
        }
    }

    public void ToggleCargo(bool flag)
    {
        if (cargoSkinInstance.gameObject.activeSelf != flag)
            cargoSkinInstance.gameObject.SetActive(flag);
    }

    /// <summary>
    /// The body is destroyed on its own, since it may have been unparented from the trailer.
    /// </summary>
    public static void DestoryTrail(GetBodyNode trail)
    {
        if (trail != null)
        {
            Destroy(trail.parkAre.GetComponent<ConnectBodyToTruck>().body);
            Destroy(trail.gameObject);
        }
    }
}
