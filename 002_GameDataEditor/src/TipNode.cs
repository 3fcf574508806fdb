/*
 * A mission node that shows a tip panel after delayTime seconds and pauses game time by setting
 * TimeManager.scale to 0. Once a one-second DOTween delay sets readOver, Update completes the node
 * on the next mouse click. MissionStart replaces the base start instead of calling it. Following
 * nodes start only when startNextMission is set.
 */
using UnityEngine;
using DG.Tweening;

public class TipNode : MissionNode
{
    public bool readOver = false;
    public bool startNextMission;
    public GameObject tip;
    public float delayTime=1f;

    public override void MissionInit()
    {
        base.MissionInit();
        tip.SetActive(false);
    }

    public override void MissionStart()
    {
        isActive = true;
        name = nodeName + "--Running...";
        if (missionHandle == null)
        {
            missionHandle = transform.parent.GetComponent<MissionHandle>();
        }
        Invoke("ShowTip", delayTime);
    }

    void ShowTip()
    {
        Debug.Log("Show Tip :" + gameObject.name);
        // The tip is moved out of this node's hierarchy and keeps its world position while shown;
        // MissionComplete parents it back.
        tip.transform.SetParent(transform.root.parent, true);
        tip.SetActive(true);
        TimeManager.scale = 0;
        DOVirtual.DelayedCall(1, ReadOver);
    }

    void ReadOver()
    {
        readOver = true;
    }

    void Update()
    {
        if (readOver && Input.GetMouseButtonDown(0))
        {
            MissionComplete();
        }
    }

    public override void MissionComplete()
    {
        readOver = false;
        base.MissionComplete();
        tip.SetActive(false);
        tip.transform.SetParent(transform, true);
        TimeManager.scale = 1;
        if (startNextMission)
        {
            StartNextNodes();
        }
    }
}
