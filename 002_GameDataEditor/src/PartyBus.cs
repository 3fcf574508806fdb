/*
 * Applies a car's saved paint, wheel and handling to two materials and, if present, an
 * RCCCarControllerV2, using game data looked up by CarName. Awake applies the saved look once and
 * subscribes under three names that match the refresh methods. The Temp variants apply only the
 * preview paint or wheel and leave handling alone, and canFresh switches every refresh off.
 */
using UnityEngine;
using GameDataEditor;

public class PartyBus : MonoBehaviour
{
    public Material body;
    public Material wheel;
    public GameObject[] borads;
    public GameObject[] boradHolders;
    public GameObject[] boradItems;
    public Transform lan;
    public GameObject nowConnetBody;

    public string CarName = "car1";

    public bool canFresh = true;
    public bool isUseFreshSurface = true;

    void Awake()
    {
        if (isUseFreshSurface)
        {
            FreashPartyBusSurface();
            // Observers are registered only when isUseFreshSurface is true; otherwise no
            // notification refreshes this car.
            NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface");
            NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Color");
            NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Wheel");
        }
    }

    public void FreashPartyBusSurface()
    {
        if (!canFresh)
        {
            return;
        }

        GameDataEditor.GDECarData data;


        // When no entry is found data stays null and nothing changes.
        Main.Sington().GetGameDate().TryGetCustom(CarName, out data);

        if (data != null)
        {

            Texture tex;
            // Tests the GameObject's name, not CarName: a name containing "car" tints with the
            // paint color, any other name loads a texture from Resources under CarTex.
            if (name.Contains("car"))
            {
                body.color = data.nowpaint.paintcolor;
            }
            else
            {
                tex = Resources.Load("CarTex/" + data.nowpaint.resouce) as Texture;
                body.SetTexture("_MainTex", tex);
            }

            string path = "Icon/" + data.nowwheel.resouce;
            // Resources.Load returns null for a missing path, leaving the wheel material with no
            // main texture.
            tex = Resources.Load(path) as Texture;

            wheel.SetTexture("_MainTex", tex);

            if (GetComponent<RCCCarControllerV2>() != null)
            {
                // Stats grow linearly with level: handl 30, handlAdd 5 and nowLevel 2 give a steer
                // angle of 40.
                GetComponent<RCCCarControllerV2>().steerAngle = data.handl + data.nowLevel * data.handlAdd;
                GetComponent<RCCCarControllerV2>().maxspeed = data.speed + data.nowLevel * data.speedAdd;
            }
        }
    }

    public void FreashPartyBusSurface_Temp_Wheel()
    {
        if (!canFresh)
        {
            return;
        }
        GameDataEditor.GDECarData data;



        Main.Sington().GetGameDate().TryGetCustom(CarName, out data);

        if (data != null)
        {
            Texture tex;
            string path = "Icon/" + data.tempwheel.resouce;
            tex = Resources.Load(path) as Texture;
            wheel.SetTexture("_MainTex", tex);
        }
    }

    public void FreashPartyBusSurface_Temp_Color()
    {
        if (!canFresh)
        {
            return;
        }
        GameDataEditor.GDECarData data;



        Main.Sington().GetGameDate().TryGetCustom(CarName, out data);

        if (data != null)
        {
            if (name.Contains("car"))
            {
                body.color = data.temppaint.paintcolor;
            }
            else
            {
                Texture tex = Resources.Load("CarTex/" + data.temppaint.resouce) as Texture;
                body.SetTexture("_MainTex", tex);
            }
        }



    }
}
