/*
 * Turns this object between two local Euler rotations by an emptiness flag, in edit mode as well,
 * through the IsEmpty setter and FreshZoneState.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ContainLock : MonoBehaviour
{
    [SerializeField]    private bool _isEmpty = true;
    public              bool IsEmpty
    { 
        get             => _isEmpty;
        set             => ToggleLockState(value);
    }

    bool pre_State = false;
    public Vector3 lockRotation;
    public Vector3 unlockRotation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // pre_State differs when _isEmpty changed without the setter, as from an Inspector edit,
        // so the self-assignment runs the setter to apply it.
        if(IsEmpty != pre_State)
            IsEmpty = IsEmpty;
    }

    public void ToggleLockState(bool flag) {
        _isEmpty = flag;
        FreshZoneState();
    }

    [ContextMenu("FreshZoneState")]
    public void FreshZoneState() {
        // Recording the applied value stops Update from reapplying it every frame.
        pre_State = IsEmpty;
        Vector3 rotationVector =  lockRotation;
        if(IsEmpty)
            rotationVector = unlockRotation;
        transform.localRotation = Quaternion.Euler(rotationVector);
    }
}
