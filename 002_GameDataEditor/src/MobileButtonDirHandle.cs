//Namespaces
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a virtual axis from two buttons.
/// </summary>
public class MobileButtonDirHandle : MonoBehaviour
{
    public string axisName = "Horizontal";
    public float axisValue = 1f;
    public float responseSpeed = 3f;
    public float returnToCentreSpeed = 3f;

    private bool isDown;

    private VirtualAxis m_Axis;
    public Button addButton;
    public Button subButton;
    private void Awake()
    {
        // Each button reports press and release separately, so holding a button keeps driving the
        // axis; addButton and subButton must be assigned before Awake runs.
        EventTriggerListener.Get(addButton.gameObject).onDown += OnAddDown;
        EventTriggerListener.Get(addButton.gameObject).onUp += OnAddUp;
        EventTriggerListener.Get(subButton.gameObject).onDown += OnSubDown;
        EventTriggerListener.Get(subButton.gameObject).onUp += OnSubUp;
    }
    public float nowValue;
    bool isAdd;
    bool isSub;
    void OnAddDown(GameObject go)
    {
        isAdd = true;
        // lastDir remembers the most recently pressed button, so while both are held the axis
        // heads toward that one.
        lastDir = 1f;
    }
    void OnAddUp(GameObject go)
    {
        isAdd = false;
    }

    void OnSubDown(GameObject go)
    {
        isSub = true;
        lastDir = -1f;
    }
    void OnSubUp(GameObject go)
    {
        isSub = false;
    }
    float lastDir;

    void OnEnable()
    {
        // The same axis object is reused across disable and enable, so re-registering does not
        // create a new one each time.
        m_Axis = m_Axis ?? new VirtualAxis(axisName);
        CnInputManager.RegisterVirtualAxis(m_Axis);
    }

    void OnDisable()
    {
        CnInputManager.UnregisterVirtualAxis(m_Axis);
    }

    void Update()
    {
        // Every branch, including the return to 0, steps at responseSpeed per second. For example,
        // at 3 and 60 fps each frame moves 0.05, so going from 0 to 1 takes about 20 frames.
        if(isAdd && isSub)
        {
            this.nowValue = Mathf.MoveTowards(nowValue, lastDir, responseSpeed * Time.deltaTime);
        }
        else if (isAdd)
        {
            this.nowValue = Mathf.MoveTowards(nowValue, 1f, responseSpeed * Time.deltaTime);
        }
        else if (isSub)
        {
            this.nowValue = Mathf.MoveTowards(nowValue, -1f, responseSpeed * Time.deltaTime);
        }
        else
        {
            this.nowValue = Mathf.MoveTowards(nowValue, 0f, responseSpeed * Time.deltaTime);
        }
        // m_Axis is set in OnEnable, which Unity runs before the first Update.
        m_Axis.Value = nowValue;
    }

}
