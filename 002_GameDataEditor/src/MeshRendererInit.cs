/*
 * Sets targetRenderer.enabled to targetFlag once at startup, in Awake or, when initInAwake is off,
 * in Start. The same can be done later from code or the context menu.
 */
using UnityEngine;

public class MeshRendererInit : MonoBehaviour
{
    public bool initInAwake = true;
    public MeshRenderer targetRenderer;
    public bool targetFlag;
    public void Reset()
    {
        targetRenderer = gameObject.GetComponent<MeshRenderer>();
    }
    void Awake()
    {
        if (initInAwake)
        {
            SetMeshRendererState(targetFlag);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (!initInAwake)
        {
            SetMeshRendererState(targetFlag);
        }
    }
    [ContextMenu("SetMeshRendererState")]
    public void SetMeshRendererState()
    {
        if (targetRenderer != null)
        {
            targetRenderer.enabled = targetFlag;
        }
        else
        {
            Debug.LogError("Target MeshRenderer is null");
        }
    }

    public void SetMeshRendererState(bool flag)
    {
        // Stores the flag so later calls without an argument reuse it.
        targetFlag = flag;
        SetMeshRendererState();
    }
}
