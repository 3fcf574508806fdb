/*
 * Supplies one pipe type: keeps a single pipe instance parked on itself plus a stock count, which
 * is shown on its texts and saved with the type through RegisterValue. When that instance leaves
 * the trigger, the count drops by one and a new one is spawned from the matching prefab.
 * PipeMissionManager calls Init after loading and AdjustCount(1) when a pipe is recycled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaterPipePlatform : EasyPrefabExData
{
    public List<WaterPipeSegment> waterPipeSegmentPrefabs = new List<WaterPipeSegment>();
    public WaterPipeDirectionType pipeDirectionType;
    public List<Text> countTexts = new List<Text>();
    public int count;
    public WaterPipeSegment waterPipeInstance;
    public ParkArea waterPipeCargoParkArea;
    public GameObject tip;

    /// <summary>
    /// Returns the first prefab of the given type; when none matches it logs an error and returns
    /// null.
    /// </summary>
    public WaterPipeSegment GetWaterPipe(WaterPipeDirectionType targetType)
    {
        for (int i = 0; i < waterPipeSegmentPrefabs.Count; i++)
        {
            if (waterPipeSegmentPrefabs[i].pipeDirectionType == targetType)
            {
                return waterPipeSegmentPrefabs[i];
            }
        }
        Debug.LogError(gameObject.name + "  Error Water Pipe Type " + targetType + " -> " + Time.time);
        return null;
    }

    public void ToggleParkArea(bool flag)
    {
        UnlockTypePanel.ToggleOjectActive<ParkArea>(waterPipeCargoParkArea, flag);
    }

    public override void GetExData()
    {
        base.GetExData();

        RegisterValue(pipeDirectionType, "pipeDirectionType");
        RegisterValue(count, "count");
    }

    void Start()
    {
    }

    public void Init()
    {
        UnlockTypePanel.ToggleOjectActive(tip, false);
        FreshCountInfo();
        CreateWaterPipeCargo();
    }

    void Update()
    {
    }

    /// <summary>
    /// A negative offset lowers the stock, and every text is refreshed after each change.
    /// </summary>
    public void AdjustCount(int offset)
    {
        count += offset;
        FreshCountInfo();
    }

    public void FreshCountInfo()
    {
        for (int i = 0; i < countTexts.Count; i++)
        {
            countTexts[i].text = count.ToString();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only non-trigger colliders inside the current instance count, so trigger volumes and
        // other objects leaving do not change the stock.
        if (!other.isTrigger && other.transform.IsChildOf(waterPipeInstance.transform))
        {
            AdjustCount(-1);

            waterPipeInstance = null;

            CreateWaterPipeCargo();
        }
    }

    [ContextMenu("CreateWaterPipeCargo")]
    public void CreateWaterPipeCargo()
    {
        // Spawns only when no instance is present, so repeated Init calls do not stack pipes. The
        // park area is rebound to the new instance's child because ToggleParkArea acts on it.
        if (waterPipeInstance == null)
        {
            WaterPipeSegment itemPrefab = GetWaterPipe(pipeDirectionType);
            waterPipeInstance = Instantiate(itemPrefab);
            waterPipeInstance.transform.parent = transform;
            waterPipeInstance.transform.localPosition = Vector3.zero;
            waterPipeInstance.transform.localRotation = Quaternion.identity;
            if (!waterPipeInstance.gameObject.activeSelf)
            {
                waterPipeInstance.gameObject.SetActive(true);
            }
            Cargocontrol cargocontrol = waterPipeInstance.GetComponent<Cargocontrol>();
            waterPipeCargoParkArea = waterPipeInstance.GetComponentInChildren<ParkArea>();
            if (cargocontrol != null)
            {
                cargocontrol.ToggleIsKinematic(true);
            }
        }
    }

}
