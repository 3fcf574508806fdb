/*
 * Ties a special area to particular crossings and the roads between them. GetCrossPointList
 * collects children whose names start with crossPoint. Init snaps each of them onto the nearest
 * crossing and gathers the roads joining every pair of those crossings. The nearest-cross and
 * nearest-road queries then search only these lists.
 */
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

public class TrafficNavigationSpecialRoads : TrafficNavigationSpecialAreaRange
{
    public bool inited = false;
    public List<TrafficCross> connectCrossList = new List<TrafficCross>();
    public List<CurvySpline> connectRoads = new List<CurvySpline>();
    public List<Transform> crossPointList = new List<Transform>();
    public bool requireEntranceCross = false;

    public void GetCrossPointList() {
        crossPointList.Clear();
        for (int i = 0; i < this.transform.childCount; i++) {
            var t = this.transform.GetChild(i);
            // Comparing the upper-case forms makes the prefix match case-insensitive.
            if (t.name.ToUpper().StartsWith("crossPoint".ToUpper())) {
                crossPointList.Add(t);
            }
        }
    }

    public void Init(List<TrafficCross> allCross) {
        // In play mode, Init is skipped once it has one crossing per point and at least one road.
        // In the editor it always rebuilds.
        if (crossPointList.Count == connectCrossList.Count 
            && connectRoads.Count > 0 
            && inited
            && Application.isPlaying
            ) {
            return;
        }
        connectCrossList.Clear();
        for (int i = 0; i < crossPointList.Count; i++) {
            if (crossPointList[i] != null) {
                var centerCross = TrafficNavigation.GetNearstCross(allCross, crossPointList[i].transform.position);
                connectCrossList.Add(centerCross);
                crossPointList[i].transform.position = centerCross.transform.position;
            }
            else {
                // A null entry is logged and skipped, which leaves the counts unequal, so the next
                // call rebuilds.
                Debug.LogError(this.gameObject.name + " --> Have Null Traffic Point At :" + i, this.gameObject);
            }
        }

        connectRoads.Clear();
        for (int i = 0; i < connectCrossList.Count; i++) {
            // Each unordered pair is visited once, so three crossings give (0,1), (0,2) and (1,2),
            // each queried with both flag values.
            for (int j = i + 1; j < connectCrossList.Count; j++) {
                connectCrossList[i].ConnectedRoads(connectCrossList[j], ref connectRoads, true);
                connectCrossList[i].ConnectedRoads(connectCrossList[j], ref connectRoads, false);
            }
        }
        
        inited = true;
    }


    public TrafficCross GetNearstCross(Vector3 position) {
        return TrafficNavigation.GetNearstCross(connectCrossList, position);
    }

    public CurvySpline GetNearstRoad(Vector3 position, ref Vector3 nearstWorldPosition, ref float tf) {
        return TrafficNavigation.GetNearstRoad(connectRoads, position, ref nearstWorldPosition, ref tf);
    }
}
