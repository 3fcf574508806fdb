using UnityEngine;

/// <summary>
/// Holds export settings only; nothing in this class reads them.
/// </summary>
public class SaveMesh : MonoBehaviour
{
    public bool combineSameNameMesh;
    public bool includeChild;
    public bool includeInactive;
    public bool includeDisableRenderer;
    public bool useTrianginfoMethod;

    public bool copyTexturesToObjFolder;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
