using UnityEngine;

public class Dontde : MonoBehaviour
{
    /// <summary>
    /// Keeps this object alive across scene loads.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    [ContextMenu("fgfgd")]
    void DestroyAllTrees()
    {
        // Destroys every object named "Tree" in the scene, one at a time.
        while(GameObject.Find("Tree")!=null)
        DestroyImmediate(GameObject.Find("Tree"));
    }
}
