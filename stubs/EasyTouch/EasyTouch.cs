// Stand-in for EasyTouch (EasyTouch, Gesture): no touch recognition; the host raises the gestures, and the
// pick settings the game sets are kept.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public Vector2 position;
    public GameObject pickedObject;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void SimpleTapHandler(Gesture gesture);
    public static event SimpleTapHandler On_SimpleTap;
    // Host side: a simple tap recognised on the screen.
    public static void RaiseSimpleTap(Gesture gesture) { if (On_SimpleTap != null) On_SimpleTap(gesture); }

    public static readonly List<Camera> touchCameras = new List<Camera>();
    public static bool enableAutoSelect = true, autoUpdatePickedObject = true;
    static LayerMask pickableLayers3D = 1;

    public static void AddCamera(Camera cam, bool guiCam = false) { if (cam != null && !touchCameras.Contains(cam)) touchCameras.Add(cam); }
    public static void RemoveCamera(Camera cam) { touchCameras.Remove(cam); }
    public static void SetEnableAutoSelect(bool enable) { enableAutoSelect = enable; }
    public static void SetAutoUpdatePickedObject(bool value) { autoUpdatePickedObject = value; }
    public static LayerMask Get3DPickableLayer() { return pickableLayers3D; }
    public static void Set3DPickableLayer(LayerMask mask) { pickableLayers3D = mask; }
}
