using DG.Tweening;
using UnityEngine;
public class AutomaticStop : MonoBehaviour
{
    public Transform StopPosition;
    /// <summary>
    /// Stays true from trigger entry until FinishTween, so a second trigger cannot restart the
    /// glide mid-move.
    /// </summary>
    public bool inTweening;
    void OnTriggerEnter(Collider other)
    {
        //현재 충돌체가 플레이어인지 확인
        if (!inTweening && other.transform.root.gameObject.tag == "Player")
        {
            Transform target = other.transform.root;
            StartTween(target);
        }
    }
    void StartTween(Transform target)
    {
        inTweening = true;
        //이동할 위치의 높이값은 자동차의 값을 유지하기위해 Y값을 제외한 값을 입력
        Vector3 movePos = StopPosition.position;
        // Keeps the vehicle's own height so only X and Z are moved.
        movePos.y = target.position.y;
        // SetUpdate(true) runs the one-second move on unscaled time, so it finishes even while
        // timeScale is 0.
        DG.Tweening.ShortcutExtensions.DOMove(target.transform, movePos, 1, false).SetUpdate(true).OnComplete(() =>
        {
            FinishTween(target);
        });
        //회전은 지정된 값으로 변경
        target.transform.forward = StopPosition.forward;
        target.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        //토우 차량 연결되어있으면 같이 회전
        if (target.GetComponent<PartyBus>().nowConnetBody != null)
        {
            // Parenting makes the towed unit follow the move and the snapped rotation.
            target.GetComponent<PartyBus>().nowConnetBody.transform.parent = target;
        }
        //이동중에는 운전못하도록함
        target.GetComponent<RCCCarControllerV2>().canControl = false;
    }
    public void FinishTween(Transform target)
    {
        inTweening = false;
        //이동이 완료되면 운전가능하도록 변경

        //트레일러가 붙어있으면 차를 뗸다
        if (target.GetComponent<PartyBus>().nowConnetBody != null)
        {
            // Detached first so the towed unit turns on its own to the stop rotation over half a
            // second.
            target.GetComponent<PartyBus>().nowConnetBody.transform.parent = null;
            target.GetComponent<PartyBus>().nowConnetBody.transform.DORotate(StopPosition.rotation.eulerAngles, 0.5f);
        }
        target.GetComponent<RCCCarControllerV2>().canControl = true;
    }
}
