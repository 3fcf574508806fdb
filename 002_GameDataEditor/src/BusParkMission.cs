/*
 * Runs a bus stop where passengers board. Start removes some passengers at random. ParkOK takes
 * the route points from the given BusRoadInfo and sends one passenger walking every 2 seconds.
 * Once ParkOK has run, Update waits until every remaining passenger is inactive, then destroys the
 * parent and posts BusPeopleGoInOver.
 */
using UnityEngine;
using System.Collections.Generic;

public class BusParkMission : MonoBehaviour
{
    public List<DancePeople> list;
    public BusRoadInfo info;
    int nowindex;
    bool detect = false;
    // Use this for initialization
    void Start()
    {
        // The integer Range excludes its maximum, so 3 or 4 passengers are removed.
        int num = UnityEngine.Random.Range(3, 5);
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            GameObject.Destroy(list[index].gameObject);
            list.RemoveAt(index);
        }

    }

    void ParkOK(GameObject obj)
    {
        detect = true;
        info = obj.GetComponent<BusRoadInfo>();
        list[nowindex].WalkToTarget(info.list);
        UITween_old.UITween.ShowTween("OpenBusDoor");
        Invoke("NextPeople", 2.0f);
        // Scaling to zero hides the object while its Update keeps checking the passengers.
        transform.localScale = Vector3.zero;
    }


    void NextPeople()
    {
        nowindex++;
        if (nowindex < list.Count)
        {
            list[nowindex].WalkToTarget(info.list);
            Invoke("NextPeople", 2.0f);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!detect)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Any passenger still active means boarding is not finished.
            if (list[i].gameObject.activeSelf)
            {
                return;
            }
        }

        GameObject.Destroy(transform.parent.gameObject);
        UITween_old.UITween.HideTween("OpenBusDoor2");
        NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver");
    }
}
