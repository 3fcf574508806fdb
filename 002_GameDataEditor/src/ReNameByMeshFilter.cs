using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Renames each listed object after its mesh name, unless that name contains any string in
/// exceptname.
/// </summary>
public class ReNameByMeshFilter : MonoBehaviour {

    public List<GameObject> gameobjects;

    public List<string> exceptname;

	// Use this for initialization
	void Start () {
	
	}

    [ContextMenu("Rename")]
    public void Rename()
    {
        for (int i = 0; i < gameobjects.Count; i++)
        {
            if (CanChange(gameobjects[i]))
            {
                // Reading MeshFilter.mesh in edit mode creates a mesh instance, so later reads can
                // return an instance name rather than the asset name.
                gameobjects[i].name = gameobjects[i].GetComponent<MeshFilter>().mesh.name;
            }
        }
    }

    public bool CanChange(GameObject obj)
    {
        string value =  obj.GetComponent<MeshFilter>().mesh.name;
        Debug.LogError(value);
        bool can = true;
        for (int i = 0; i < exceptname.Count; i++)
        {
            // This is a substring match, so an except entry of "Wheel" also skips "WheelFront".
            if (value.Contains(exceptname[i]))
            {
                can = false;
                break;
            }
        }
        return can;
    }
}
