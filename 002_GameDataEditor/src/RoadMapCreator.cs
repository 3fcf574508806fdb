/*
 * Builds a road level from chunk prefabs laid on a grid of 130-unit cells, and records the layout
 * in serialized lists so it can be rebuilt. CrearWorld clears the level, then places random chunks
 * through CreatOne until the easy, medium and hard quotas are spent. It then adds the start and
 * end pieces and records their transforms. CreatLevel instantiates the recorded layout again, and
 * Clear destroys tracked pieces and resets the lists and the MissionHandle nodes. Start, Clear and
 * the menu commands all need a MissionHandle on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadMapCreator : MonoBehaviour
{
    public GameObject[] maps;
    public int easyCount = 0;
    public int mediumCount = 0;
    public int hardCount = 0;
    int easyCountSave = 0;
    int mediumCountSave = 0;
    int hardCountSave = 0;
    public GameObject startMap;
    public GameObject endMap;
    public int nowIndex = 0;
    public List<Vector2> mapIndex = new List<Vector2>();
    public List<Map> loadmap = new List<Map>();
    public Vector2 nowVec = Vector2.zero;
    public List<string> mapsName;
    public List<Vector3> mapsPosition;
    public List<Vector3> mapsAnlge;
    public Vector3 startMapPosition;
    public Vector3 endMapPosition;
    public Vector3 startMapAngle;
    public Vector3 endMapAngle;
    public bool autoCreat = true;
    public float BestTime;
    public int roadNumber = 10;
    public int weather = 0;
    public bool createChunks = false;
    // Use this for initialization
    void Start()
    {
        // With autoCreat, the saved layout is rebuilt before LoadNode and InitNodes run; otherwise
        // only InitNodes runs and nothing is instantiated.
        if (autoCreat)
        {
            CreatLevel();
            GetComponent<MissionHandle>().LoadNode();
            GetComponent<MissionHandle>().InitNodes();
        }
        else
        {
            GetComponent<MissionHandle>().InitNodes();
        }
    }

    [ContextMenu("保存关卡")]
    void SaveLevel()
    {
        GetComponent<MissionHandle>().SaveNodes();
    }
    [ContextMenu("加载关卡")]
    void LoadLevel()
    {
        CreatLevel();
        GetComponent<MissionHandle>().LoadNode();
    }
    public void CreatLevel()
    {
        // Pieces built here are parented to this object but not added to loadmap.
        if (createChunks == true)
        {
            for (int i = 0; i < mapsName.Count; i++)
            {
                for (int j = 0; j < maps.Length; j++)
                {
                    // Saved names match prefab names because CreatOne renames each instance; a
                    // saved name with no matching prefab is skipped.
                    if (mapsName[i] == maps[j].name)
                    {
                        GameObject newMap = Instantiate(maps[j], mapsPosition[i], Quaternion.Euler(mapsAnlge[i])) as GameObject;
                        newMap.transform.parent = transform;
                    }
                }
            }
            GameObject g = (GameObject)Instantiate(startMap, startMapPosition, Quaternion.Euler(startMapAngle));
            g.transform.parent = transform;
            GameObject g1 = (GameObject)Instantiate(endMap, endMapPosition, Quaternion.Euler(endMapAngle));
            g1.transform.parent = transform;
        }
    }
    [ContextMenu("CreatMap")]
    void CrearWorld()
    {
        Clear();
        if (createChunks == true)
        {
            easyCountSave = easyCount;
            mediumCountSave = mediumCount;
            hardCountSave = hardCount;
            // CreatOne can return without placing anything when the picked prefab's tier has no
            // quota left, so this cap of 1000 calls ends the loop when a quota can never be met,
            // e.g. hardCount 2 with no prefab flagged hard.
            int count = 1000;
            while (easyCountSave > 0 || mediumCountSave > 0 || hardCountSave > 0)
            {
                CreatOne();
                count--;
                if (count <= 0)
                    break;
            }

            GameObject g = (GameObject)Instantiate(startMap, new Vector3(0f, 0, 0f), Quaternion.Euler(0f, 0f, 0f));
            Map map = g.GetComponent<Map>();

            // Inserted at index 0 so loadmap[Count - 1] stays the last road chunk; the first chunk
            // sits one cell along +z from this origin piece.
            loadmap.Insert(0, map);

            map.transform.parent = transform;
            startMapPosition = map.transform.position;
            startMapAngle = map.transform.eulerAngles;
            // If no chunk was placed, the last entry is the start map itself and its exit
            // direction is used.
            nowVec = nowVec + loadmap[loadmap.Count - 1].outMapVec;

            g = (GameObject)Instantiate(endMap, new Vector3(nowVec.x * 130, 0f, nowVec.y * 130), Quaternion.Euler(0f, 0f, 0f));
            map = g.GetComponent<Map>();

            // The end piece faces back along the last exit: (1,0) gives yaw 270, (-1,0) 90, (0,1)
            // 180, (0,-1) 0; a later match overrides an earlier one.
            if (loadmap[loadmap.Count - 1].outMapVec.x == 1)
            {
                map.transform.localEulerAngles = new Vector3(0, 270, 0);
            }
            if (loadmap[loadmap.Count - 1].outMapVec.x == -1)
            {
                map.transform.localEulerAngles = new Vector3(0, 90, 0);
            }
            if (loadmap[loadmap.Count - 1].outMapVec.y == 1)
            {
                map.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            if (loadmap[loadmap.Count - 1].outMapVec.y == -1)
            {
                map.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            loadmap.Add(map);

            map.transform.parent = transform;
            endMapPosition = map.transform.position;

            endMapAngle = map.transform.eulerAngles;
            // 13 per recorded chunk, e.g. 10 chunks give 130; the start and end pieces are not
            // counted.
            BestTime = (float)mapsName.Count * 13;
        }

    }
    [ContextMenu("Claer")]
    void Clear()
    {
        nowIndex = 0;
        nowVec = Vector2.zero;
        for (int i = 0; i < loadmap.Count; i++)
        {
            if (loadmap[i] != null)
            {
                // DestroyImmediate lets this run from the editor context menu outside play mode;
                // null entries are skipped.
                DestroyImmediate(loadmap[i].gameObject);
            }
        }
        mapIndex.Clear();
        loadmap.Clear();
        mapsName.Clear();
        mapsPosition.Clear();
        mapsAnlge.Clear();
        GetComponent<MissionHandle>().ClearNode();
    }
    /// <summary>
    /// Places one random chunk after the last one; a prefab with no difficulty flag is placed
    /// without using any quota.
    /// </summary>
    void CreatOne()
    {
        int a = Random.Range(0, maps.Length);

        // Each flag the prefab carries is checked in the order easy, medium, hard, and a tier with
        // no quota left ends the call without placing.
        if (maps[a].GetComponent<Map>().easy == true)
        {
            if (easyCountSave > 0)
            {
                easyCountSave--;
            }
            else
            {
                return;
            }
        }
        if (maps[a].GetComponent<Map>().medium == true)
        {
            if (mediumCountSave > 0)
            {
                mediumCountSave--;
            }
            else
            {
                return;
            }
        }

        if (maps[a].GetComponent<Map>().hard == true)
        {
            if (hardCountSave > 0)
            {
                hardCountSave--;
            }
            else
            {
                return;
            }
        }


        Vector2 ceterVec;
        // The first chunk, detected by nowIndex being 0 after Clear, heads +y on the grid; later
        // ones follow the outMapVec of the last placed chunk.
        if (nowIndex == 0)
        {
            ceterVec = new Vector2(0, 1);
        }
        else
        {
            ceterVec = loadmap[loadmap.Count - 1].outMapVec;
        }
        nowVec = nowVec + ceterVec;

        GameObject g = (GameObject)Instantiate(maps[a], new Vector3(nowVec.x * 130, 0f, nowVec.y * 130), Quaternion.Euler(0f, 0f, 0f));
        Map map = g.GetComponent<Map>();
        // Renamed to drop the clone suffix so CreatLevel can match the saved name; the transform
        // is recorded after ChooseRotateRandom, so the saved angle includes that rotation.
        g.name = maps[a].name;
        map.ChooseRotateRandom(ceterVec);

        map.transform.parent = transform;
        loadmap.Add(map);
        mapIndex.Add(nowVec);
        mapsName.Add(map.gameObject.name);
        mapsPosition.Add(map.transform.position);
        mapsAnlge.Add(map.transform.eulerAngles);
        nowIndex++;
    }

}
