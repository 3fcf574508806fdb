/*
 * Editor and runtime holder for one pipe grid cell. It keeps a chosen direction type, spawns the
 * matching WaterPipeSegment prefab as a child and shows frame or colored state markers. GetExData
 * registers four settings through the EasyPrefabExData base. CreateWaterPipe replaces any existing
 * instance, and Update recreates it whenever it is missing. Trigger events track overlapping pipe
 * colliders and report to the pipe mission manager held by CarParkGameRule.Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterPipeSetter : EasyPrefabExData
{
    [ReadOnly]
    public WaterPipeSegment waterPipeInstance;

    public bool isFinish;

    public WaterPipeDirectionType pipeDirectionType;
    public bool isMissionSegment;
    public bool isHidePipeFrameMark;
    public bool isHadAdditionItem;	

	public List<WaterPipeSegment> waterPipeSegmentPrefabs = new List<WaterPipeSegment>();

	public List<Collider> triggerItems = new List<Collider>();

    public GameObject outFrameItem;
    public GameObject yellowStateItem;
    public GameObject redStateItem;
    public GameObject greenStateItem;

    /// <summary>
    /// Returns the first prefab whose type matches; if none does, it logs an error and returns
    /// null.
    /// </summary>
    public WaterPipeSegment GetWaterPipe(WaterPipeDirectionType targetType)
	{
		for (int i = 0; i < waterPipeSegmentPrefabs.Count; i++)
		{
			if (waterPipeSegmentPrefabs[i].pipeDirectionType 
                == targetType)
			{
				return waterPipeSegmentPrefabs[i];
			}
		}
        Debug.LogError(gameObject.name +  "  Error Water Pipe Type " + targetType + " -> " + Time.time);
		return null;
	}

    /// <summary>
    /// Each marker is shown only when its flag is set and the cell is not finished; a finished cell
    /// hides all four.
    /// </summary>
    public void SetState(bool frameFlag,bool yellowFlag,bool redflag,bool greenFlag)
    {
        UnlockTypePanel.ToggleOjectActive(outFrameItem, frameFlag && !isFinish);
        UnlockTypePanel.ToggleOjectActive(yellowStateItem, yellowFlag && !isFinish);
        UnlockTypePanel.ToggleOjectActive(redStateItem, redflag && !isFinish);
        UnlockTypePanel.ToggleOjectActive(greenStateItem, greenFlag && !isFinish);
    }

	#region EasyPrefabExData implementation

	/// <summary>
	/// Adds this class's four settings after the base class's data.
	/// </summary>
	public override void GetExData ()
	{
		base.GetExData ();
		RegisterValue (pipeDirectionType, "pipeDirectionType");
		RegisterValue (isMissionSegment, "isMissionSegment");
        RegisterValue(isHidePipeFrameMark, "isHidePipeFrameMark");
		RegisterValue (isHadAdditionItem, "isHadAdditionItem");
	}

	#endregion

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// Runs every frame, so a deleted or never-made instance is rebuilt; with type None nothing
		// is made and the check repeats each frame.
		if (waterPipeInstance == null)
		{
            CreateWaterPipe();
		}
    }

    public void CheckWaterPipe()
    {
        // Also rebuilds when the direction type was changed after the instance was made.
        if (waterPipeInstance == null || waterPipeInstance.pipeDirectionType != pipeDirectionType)
        {
            CreateWaterPipe();
        }
    }

    public void CreateWaterPipe()
    {
        if (waterPipeInstance != null)
        {
            DestroyPipe(waterPipeInstance);
        }
        // Type None leaves the cell empty once any old instance has been destroyed.
        if (pipeDirectionType == WaterPipeDirectionType.None)
        {
            return;
        }
        WaterPipeSegment targetPipe = GetWaterPipe(pipeDirectionType);
        if (targetPipe == null)
        {
            return;
        }
        waterPipeInstance = InstantiateItem(targetPipe);
        // Setting parent keeps the world transform, so position, rotation and scale are then reset
        // to sit at the cell origin with the prefab's own scale.
        waterPipeInstance.transform.parent = transform;
        waterPipeInstance.transform.localPosition = Vector3.zero;
        waterPipeInstance.transform.localRotation = Quaternion.identity;
        waterPipeInstance.transform.localScale = targetPipe.transform.localScale;
        // Passes true unless this is an unfinished mission segment.
        waterPipeInstance.SetState(!isMissionSegment || isFinish);
        waterPipeInstance.ToggleAdditionItem(isHadAdditionItem);
        // An unfinished cell with a hidden frame mark keeps its pipe inactive.
        if (isHidePipeFrameMark && !isFinish)
        {
            waterPipeInstance.gameObject.SetActive(false);
        }
        SetState();
    }

    public void SetState()
    {
        SetState(false,isMissionSegment && !isFinish,false,false);
    }

    public void DestroyPipe(WaterPipeSegment item)
    {
        if (item == null)
        {
            return;
        }
        // Destroy is deferred and only allowed in play mode; in the editor the object is removed
        // at once.
        if (Application.isPlaying)
        {
            Destroy(item.gameObject);
        }
        else
        {
            DestroyImmediate(item.gameObject);
        }
    }

    public T InstantiateItem<T>(T prefab) where T : Object
    {
        T instance = default(T);
        if (prefab == null)
        {
            Debug.LogError("Error null Prefab");
            return instance;
        }
        if (instance == null)
        {
            // The clone takes the prefab's name, dropping Unity's "(Clone)" suffix.
            instance = Object.Instantiate(prefab) as T;
            instance.name = prefab.name;
        }
        return instance;
    }

    private static Vector3 initOffset = new Vector3(3f, 0, 3f);
    private static Vector3 cellSize = Vector3.one * 6;

    public static void SnapPosition<T>(List<T> items) where T : Component
    {
        for (int i = 0; i < items.Count; i++)
        {
            SnapPosition(items[i]);
        }
    }

    /// <summary>
    /// Snapping runs in a frame shifted by initOffset, so the grid of 6-unit cells used by
    /// snapVector3 is offset by (3, 0, 3) in local space.
    /// </summary>
    public static void SnapPosition<T>(T item) where T : Component
    {
        Vector3 pos = item.transform.localPosition;
        pos -= initOffset;
        item.transform.localPosition = SnapTransformValue.snapVector3(pos, cellSize) + initOffset;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders under a WaterPipeSegment count; each is stored once, but the mission
        // manager is notified on every entry.
        if (other.GetComponentInParent<WaterPipeSegment>() == null)
        {
            return;
        }
        if (!triggerItems.Contains(other))
        {
            triggerItems.Add(other);
        }
        CarParkGameRule.Instance.pipeMissionManager.AddTriggerEnterMission(this);
    }

    /// <summary>
    /// The new modifier hides a member of the same name in the base class instead of overriding it.
    /// </summary>
    private new void OnTriggerExit(Collider other)
    {
        if (other.GetComponentInParent<WaterPipeSegment>() == null)
        {
            return;
        }
        if (triggerItems.Contains(other))
        {
            triggerItems.Remove(other);
        }
        // When the last pipe collider leaves, only the yellow marker is shown, unless the cell is
        // finished, and this setter leaves the manager's trigger list.
        if (triggerItems.Count == 0)
        {
            SetState(false,true,false,false);
            CarParkGameRule.Instance.pipeMissionManager.triggerInPipeSetterList.Remove(this);
        }
    }
}
