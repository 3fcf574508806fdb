/*
 * Keeps the game's mode state in PlayerPrefs behind a lazily created singleton that survives scene
 * loads. It holds one unlock flag per mode, the current mode type, and the car's last position and
 * angle. Every property reads or writes PlayerPrefs directly on each access, so values written in
 * one scene are seen in the next without passing objects around. Mode buttons use it to decide
 * their lock state and which mode is current.
 */
using UnityEngine;

public class ModeInfo : MonoBehaviour
{
    private const string CareerModeKey = "CareerIsUnlock";
    private const string CraneModeKey = "CraneIsUnlock";
    private const string TruckModeKey = "TruckIsUnlock";
    private const string FreeModeKey = "FreeIsUnlock";
    private const string NowTypeKey = "NowTypeIndex";

    ModeTypes _nowModeType;



    private static ModeInfo instance;
    public static ModeInfo GetSington()
    {
        // Creates a root GameObject on first use and marks it DontDestroyOnLoad, so later calls in
        // any scene return the same instance.
        if (instance == null)
        {
            GameObject go = new GameObject();
            instance = go.AddComponent<ModeInfo>();
            go.transform.SetParent(null);
            go.name = "ModeInfo";
            DontDestroyOnLoad(go);
        }
        return instance;
    }


    public bool CareerIsUnlock
    {
        get
        {
            // Stored as 0 or 1. A missing key reads as 0, so every mode starts locked until its
            // setter writes 1.
            return PlayerPrefs.GetInt(CareerModeKey, 0) != 0 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(CareerModeKey, value ? 1 : 0);
        }
    }

    public bool CranesIsUnlock
    {
        get
        {
            return PlayerPrefs.GetInt(CraneModeKey, 0) != 0 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(CraneModeKey, value ? 1 : 0);
        }
    }

    public bool TruckIsUnlock
    {
        get
        {
            return PlayerPrefs.GetInt(TruckModeKey, 0) != 0 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(TruckModeKey, value ? 1 : 0);
        }
    }

    public bool FreeIsUnlock
    {
        get
        {
            return PlayerPrefs.GetInt(FreeModeKey, 0) != 0 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(FreeModeKey, value ? 1 : 0);
        }
    }


    public ModeTypes nowModeType
    {
        get
        {
            // Reloaded from PlayerPrefs on each read; with nothing stored this is the enum value
            // 0.
            _nowModeType = (ModeTypes)PlayerPrefs.GetInt(NowTypeKey, 0);
            return _nowModeType;
        }

        set
        {
            _nowModeType = value;
            PlayerPrefs.SetInt(NowTypeKey, (int)value);
        }
    }

    public bool IsInMissionMode
    {
        get
        {
            // True when the stored value is the enum's zero value, which is also what a fresh
            // install reads.
            return nowModeType == default(ModeTypes);
        }
    }

    public bool IsInTruckMode
    {
        get
        {
            return nowModeType == ModeTypes.Truck ? true : false;
        }
    }
    public bool IsInCraneMode
    {
        get
        {
            return nowModeType == ModeTypes.Crane ? true : false;
        }
    }

    public bool IsInFreeMode
    {
        get
        {
            return nowModeType == ModeTypes.Free ? true : false;
        }
    }
    #region 车辆历史位置及角度
    string carPosition_X = "carPosition_X";
    string carPosition_Y = "carPosition_Y";
    string carPosition_Z = "carPosition_Z";

    string carAngle_X = "carAngle_X";
    string carAngle_Y = "carAngle_Y";
    string carAngle_Z = "carAngle_Z";
    public void StoreCarPosition(Vector3 position, Vector3 angle)
    {
        PlayerPrefs.SetFloat(carPosition_X, position.x);
        PlayerPrefs.SetFloat(carPosition_Y, position.y);
        PlayerPrefs.SetFloat(carPosition_Z, position.z);

        PlayerPrefs.SetFloat(carAngle_X, angle.x);
        PlayerPrefs.SetFloat(carAngle_Y, angle.y);
        PlayerPrefs.SetFloat(carAngle_Z, angle.z);
    }
    public Vector3 oldCarPosition()
    {
        // Each component falls back to 0 when it was never stored, so before StoreCarPosition runs
        // this returns the zero vector.
        return new Vector3(PlayerPrefs.GetFloat(carPosition_X), PlayerPrefs.GetFloat(carPosition_Y), PlayerPrefs.GetFloat(carPosition_Z));
    }
    public Vector3 oldCarAngle()
    {
        return new Vector3(PlayerPrefs.GetFloat(carAngle_X), PlayerPrefs.GetFloat(carAngle_Y), PlayerPrefs.GetFloat(carAngle_Z));
    }
    #endregion
}
