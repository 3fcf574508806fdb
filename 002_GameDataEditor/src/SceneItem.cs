/*
 * Root component of an additively loaded scene. Awake registers it as MultiSceneManage's current
 * scene, and Start turns on its light when CarParkGameRule exists and optionally keeps the object
 * across scene loads. Per-scene progress (mission indices and people count) and a saved car pose
 * live in PlayerPrefs under keys built from sceneName, so each scene keeps separate values.
 */
using GameDataEditor;
using UnityEngine;

public class SceneItem : MonoBehaviour
{
    
    public Transform directLight;
    public bool dontDestoy = true;

    public string sceneName = "scene1";
    string carPosition_X = "carPosition_X";
    string carPosition_Y = "carPosition_Y";
    string carPosition_Z = "carPosition_Z";
    string carAngle_X = "carAngle_X";
    string carAngle_Y = "carAngle_Y";
    string carAngle_Z = "carAngle_Z";

    public int nowMissionIndex
    {
        get
        {
            // The key is the scene name plus a suffix, such as "scene1_NowMission", and it reads 0
            // until first set.
            return PlayerPrefs.GetInt(sceneName + "_NowMission", 0);
        }

        set
        {
            PlayerPrefs.SetInt(sceneName + "_NowMission", value);
        }
    }

    public int nextMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt(sceneName + "_NextMission", 0);
        }

        set
        {
            PlayerPrefs.SetInt(sceneName + "_NextMission", value);
        }
    }

    public int nowPeopleNumber
    {
        get
        {
            return PlayerPrefs.GetInt(sceneName + "_nowPeopleNumber", 0);
        }
        set
        {
            PlayerPrefs.SetInt(sceneName + "_nowPeopleNumber", value);
        }
    }


    void Awake()
    {
        // Registers in Awake so MultiSceneManage sees the new item before any Start runs.
        MultiSceneManage.GetSingle().nowScene = this;
    }

    // Use this for initialization
    void Start()
    {
        FillInfo();
        // When true, the object survives later scene loads, and only MultiSceneManage's explicit
        // Destroy removes it.
        if (dontDestoy)
            DontDestroyOnLoad(gameObject);
    }

    public void hideDirectLight()
    {
        UnlockTypePanel.ToggleOjectActive(directLight, false);
    }

    public void showDirectLight()
    {
        if (directLight != null)
        {
            directLight.gameObject.SetActive(true);
        }
    }
    public void FillInfo()
    {
        // The light is only turned on here; with no CarParkGameRule it is left as it is.
        if (CarParkGameRule.Instance != null) //CarParkGameRule
        {
            showDirectLight();
        }
    }
    public void StoreCarPosition(Vector3 position, Vector3 angle)
    {
        // These keys put the prefix first, such as "carPosition_Xscene1", unlike the mission keys.
        PlayerPrefs.SetFloat(carPosition_X + sceneName, position.x);
        PlayerPrefs.SetFloat(carPosition_Y + sceneName, position.y);
        PlayerPrefs.SetFloat(carPosition_Z + sceneName, position.z);

        PlayerPrefs.SetFloat(carAngle_X + sceneName, angle.x);
        PlayerPrefs.SetFloat(carAngle_Y + sceneName, angle.y);
        PlayerPrefs.SetFloat(carAngle_Z + sceneName, angle.z);
    }

    public Vector3 oldCarPosition()
    {
        // Missing keys read as 0, so a scene with no saved pose returns Vector3.zero.
        return new Vector3(PlayerPrefs.GetFloat(carPosition_X + sceneName), PlayerPrefs.GetFloat(carPosition_Y + sceneName), PlayerPrefs.GetFloat(carPosition_Z + sceneName));
    }

    public Vector3 oldCarAngle()
    {
        return new Vector3(PlayerPrefs.GetFloat(carAngle_X + sceneName), PlayerPrefs.GetFloat(carAngle_Y + sceneName), PlayerPrefs.GetFloat(carAngle_Z + sceneName));
    }
}
