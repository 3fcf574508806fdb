/*
 * Saves and restores the counts of several platforms as one list. GetExData copies the counts into
 * countList before registering it. SetExData lets the base fill countList and then writes the
 * values back by index, so it needs at least one entry per platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterPipePlatformGroup: EasyPrefabExData
{
    public List<WaterPipePlatform> platforms = new List<WaterPipePlatform>();
    [ReadOnly]
    public List<int> countList = new List<int>();

    public override void GetExData()
    {
        base.GetExData();
        countList.Clear();
        for (int i = 0; i < platforms.Count; i++)
        {
            countList.Add(platforms[i].count);
        }
        RegisterListValue(countList, "countList");
    }

    public override void SetExData(List<EasyPrefabsStringData> list)
    {
        base.SetExData(list);

        for (int i = 0; i < platforms.Count; i++)
        {
            platforms[i].count = countList[i];
        }
    }

    void Start () {
		
	}
	
	void Update () {
		
	}
}
