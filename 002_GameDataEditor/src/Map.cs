/*
 * Map tile that collects its child renderers and statically batches itself 0.1 s after Awake.
 * ChooseRotateRandom loads rotation data from a Resources prefab chosen by is90. It finds the
 * entry whose inMap equals the given vector and picks one of that entry's outputs at random. The
 * pick sets the tile's yaw and outMapVec.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	public bool easy;

	public bool medium;

	public bool hard;

	private Renderer[] list;

	public MapData[] mapDatas;

	public bool is90;

	public Vector2 outMapVec;

	private void Awake()
	{
		list = base.transform.GetComponentsInChildren<Renderer>();
		Invoke("BatchObj", 0.1f);
	}

	private void Start()
	{
	}

	private void BatchObj()
	{
		StaticBatchingUtility.Combine(base.gameObject);
	}

	private void SetDisVisibal()
	{
		for (int i = 0; i < list.Length; i++)
		{
			list[i].enabled = false;
		}
	}

	public void ChooseRotateRandom(Vector2 mapVec)
	{
		if (!is90)
		{
			mapDatas = ((GameObject)Resources.Load("RoadMapData/0Road")).GetComponent<Map>().mapDatas;
		}
		else
		{
			mapDatas = ((GameObject)Resources.Load("RoadMapData/90Road")).GetComponent<Map>().mapDatas;
		}
		for (int i = 0; i < mapDatas.Length; i++)
		{
			// Only the first matching entry is used. With no match, the rotation and outMapVec
			// stay as they were.
			if (mapDatas[i].inMap != mapVec)
			{
				continue;
			}
			// outRotate and outMap share this index, so both need at least outMap.Length items.
			int num = UnityEngine.Random.Range(0, mapDatas[i].outMap.Length);
			base.transform.eulerAngles = new Vector3(0f, mapDatas[i].outRotate[num], 0f);
			outMapVec = mapDatas[i].outMap[num];
			break;
		}
	}

	private void SetVisibal()
	{
		for (int i = 0; i < list.Length; i++)
		{
			list[i].enabled = true;
		}
	}
}
