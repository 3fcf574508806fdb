/*
 * Editor context-menu action that trims a level. It removes `number` random entries from
 * missionlist and one random entry from finallist. It moves startpoint to the pose of a random
 * remaining mission. It then destroys every object still listed, so only the removed entries
 * survive.
 */
using System.Collections.Generic;
using UnityEngine;
public class LevelCreator : MonoBehaviour {
    public List<GameObject> missionlist;
    public List<GameObject> finallist;
	public Transform startpoint;
    public int number = 4;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	[ContextMenu("CreatLevel")]
	void CreartLevel()
	{

        for (int i = 0; i < number; i++)
        {
            // missionlist needs more than `number` entries. With 6 missions and number 4, 2 remain
            // to pick from and destroy. With exactly 4, index 0 on an empty list throws.
            missionlist.RemoveAt(Random.Range(0, missionlist.Count));
        }
        int index = Random.Range(0, missionlist.Count);

        startpoint.position = missionlist[index].transform.position;
        startpoint.rotation = missionlist[index].transform.rotation;

        finallist.RemoveAt(Random.Range(0, finallist.Count));
        // The lift of 2.5 uses startpoint's own local up axis.
        startpoint.Translate(0, 2.5f, 0);

        // DestroyImmediate is used because this runs from the editor context menu, not during
        // play.
        foreach (var item in missionlist)
        {
            DestroyImmediate(item);
        }
        foreach (var item in finallist)
        {
            DestroyImmediate(item);
        }
    }
}
