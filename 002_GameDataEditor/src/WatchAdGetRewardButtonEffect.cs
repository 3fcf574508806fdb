/*
 * Makes a UI element pulse slowly and enlarge while pressed. Update moves nowValue back and forth
 * between 1 and 1+animteValue and eases localScale toward that value, adding a clickvalue fraction
 * on top during a press. The pointer handlers only switch clickDir between 0 and 1, and Update
 * does all the scaling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 在该脚本中，实现了事件系统提供的多个系统类的相关抽象接口；
/// 为了能够正确的接收事件并且处理事件，通过实现对应接口的方式确认相关的响应方法（多个方法）。
/// </summary>
public class WatchAdGetRewardButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public bool clickEffect = true;
    public bool IsAnimate = true;
    public float animteValue = 0.1f;

    public float clickvalue = 0.1f;
   
    private float nowValue = 1;
    int nowDir = 1;

    int clickDir = 0;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The target is nowValue*(1+clickvalue) while pressed. Example: nowValue 1.05 and
        // clickvalue 0.1 give 1.155. MoveTowards limits the change to 1 unit per second, so the
        // growth is smooth.
        transform.localScale = Vector3.MoveTowards(transform.localScale, (nowValue + clickvalue * clickDir * nowValue) * Vector3.one, 1 * Time.deltaTime);

        if (IsAnimate)
        {
            // Moves at 0.2 per second, so with animteValue 0.1 each half cycle takes about half a
            // second and slightly overshoots the bounds before reversing.
            nowValue += nowDir * Time.deltaTime * 0.2f;

           
            if (nowValue > 1+animteValue)
            {
                nowDir = -1;
            }
            if (nowValue < 1 )
            {
                nowDir = 1;
            }


           
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {


        if (clickEffect)
        {

            clickDir = 1;

        }

    }

    public void OnPointerUp(PointerEventData eventData)

    {

        if (clickEffect)
        {

            clickDir = 0;
        }

    }
}
