/*
 * Turns a UI wheel into a steering axis. Dragging rotates it by the signed angle the pointer
 * sweeps around the wheel's position, clamped to plus or minus m_MaxSteerAngle. On release it
 * springs back to zero at m_BackSpeed degrees per second. Each frame the angle is scaled to the
 * range -1 to 1, negated, and written to the named virtual axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CnControls;

public class SteeringWheel : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
{
	[Range(0f,360f)]
	[SerializeField]
	private float m_MaxSteerAngle = 180f;		// 最大旋转角
	[SerializeField]
	private float m_BackSpeed = 720f;   	// 回弹速度

	private Vector2 savePosition;
	private Vector2 newDir;
	private Vector2 oldDir;
	public float zAngle;
	public float dir;   //当前方向
	private bool isDraging;

	public string axisName = "Vertical";

	VirtualAxis valueAxis;

	void Start () 
	{
		savePosition = transform.position;
	}

	void OnEnable()
	{
		valueAxis = valueAxis ?? new VirtualAxis(axisName);
		CnInputManager.RegisterVirtualAxis(valueAxis);
	}

	#region Update
    void Update()
    {
        if(!isDraging)    
        {
			zAngle = Mathf.MoveTowards(zAngle, 0, m_BackSpeed * Time.deltaTime);
        }
        transform.eulerAngles = new Vector3(0, 0, zAngle);

        // For example, zAngle 90 with a maximum of 180 gives dir 0.5, so the axis reads -0.5.
        dir = zAngle / m_MaxSteerAngle;

		valueAxis.Value = -dir;
    }
    #endregion

    #region IDragHandler
    public void OnDrag(PointerEventData data)
    {
        savePosition = transform.position;

        newDir = (data.position - savePosition).normalized;      
        // A clockwise pointer sweep gives a positive angle, so zAngle falls and the wheel turns
        // clockwise with the pointer.
        zAngle -= GetAngleDir(newDir,oldDir);

        if (zAngle > m_MaxSteerAngle)      
            zAngle = m_MaxSteerAngle;
        
        if (zAngle < -m_MaxSteerAngle)      
            zAngle = -m_MaxSteerAngle;

        // Each drag step measures only the change since the previous event.
        oldDir = newDir;
    }
	#endregion
	#region IPointerUpHandler
    public void OnPointerUp(PointerEventData data)
    {
        isDraging = false;
    }
	#endregion
	#region IPointerDownHandler
    public void OnPointerDown(PointerEventData data)
    {
        // Seeds oldDir so the first OnDrag measures from the press point.
        oldDir = (data.position - savePosition).normalized;      
        isDraging = true;
    }
	#endregion
	#region 获取两向量带方向时的夹角
    float GetAngleDir(Vector2 p0, Vector2 p1)
    {
        // The sign of the 2D cross product picks the direction, because Vector2.Angle alone is
        // unsigned (0 to 180).
        if (p0.x * p1.y - p0.y * p1.x >= 0)        
            return Vector2.Angle(p0, p1);        

        return -Vector2.Angle(p0, p1);
    }

    #endregion

	void OnDisable()
	{
		CnInputManager.UnregisterVirtualAxis(valueAxis);
	}

}
