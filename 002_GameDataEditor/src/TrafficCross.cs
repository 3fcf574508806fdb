using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

// A crossing of the road network. Roads are one-way splines; a road whose first or last control point lies within
// radius of the crossing is connected to it. Each direction is a neighbouring crossing with the roads leaving to it
// and arriving from it.
public class TrafficCross : MonoBehaviour
{
    [System.Serializable]
    public class Direction
    {
        public TrafficCross cross;
        public List<CurvySpline> leavingRoads = new List<CurvySpline>();
        public List<CurvySpline> arrivingRoads = new List<CurvySpline>();
    }

    public int crossIndex;
    public float radius = 15;
    public List<Direction> directions = new List<Direction>();

    public void ClearDirections()
    {
        directions.Clear();
    }

    // Records a road between this crossing and other: leaving (this -> other) or arriving (other -> this).
    public void AddRoad(TrafficCross other, CurvySpline road, bool leaving)
    {
        Direction d = GetDirection(other);
        if (d == null)
        {
            d = new Direction { cross = other };
            directions.Add(d);
        }
        List<CurvySpline> list = leaving ? d.leavingRoads : d.arrivingRoads;
        if (!list.Contains(road))
        {
            list.Add(road);
        }
    }

    public Direction GetDirection(TrafficCross other)
    {
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].cross == other)
            {
                return directions[i];
            }
        }
        return null;
    }

    Direction GetRoadDirection(CurvySpline road)
    {
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].leavingRoads.Contains(road) || directions[i].arrivingRoads.Contains(road))
            {
                return directions[i];
            }
        }
        return null;
    }

    // The road starts at this crossing.
    public bool IsPointInConnect(CurvySpline road)
    {
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].leavingRoads.Contains(road)) return true;
        }
        return false;
    }

    // The road ends at this crossing.
    public bool IsPointOutConnect(CurvySpline road)
    {
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].arrivingRoads.Contains(road)) return true;
        }
        return false;
    }

    public bool ConnectedCross(TrafficCross other)
    {
        return GetDirection(other) != null;
    }

    // Both roads touch this crossing.
    public bool ConnectedCross(CurvySpline roadA, CurvySpline roadB)
    {
        return GetRoadDirection(roadA) != null && GetRoadDirection(roadB) != null;
    }

    // The road joins this crossing and other, in either direction.
    public bool ConnectedCross(TrafficCross other, CurvySpline road)
    {
        Direction d = GetDirection(other);
        return d != null && (d.leavingRoads.Contains(road) || d.arrivingRoads.Contains(road));
    }

    // The crossing at the road's other end.
    public TrafficCross ConnectedCross(CurvySpline road)
    {
        Direction d = GetRoadDirection(road);
        return d == null ? null : d.cross;
    }

    // More than one road leads from this crossing to other.
    public bool AmbiguousConnectedCross(TrafficCross other)
    {
        Direction d = GetDirection(other);
        return d != null && d.leavingRoads.Count > 1;
    }

    public List<CurvySpline> ConnectedRoads(TrafficCross other, bool leaving)
    {
        List<CurvySpline> result = new List<CurvySpline>();
        ConnectedRoads(other, ref result, leaving);
        return result;
    }

    // Adds the roads from this crossing to other (leaving) or from other to this one, shortest first.
    public void ConnectedRoads(TrafficCross other, ref List<CurvySpline> result, bool leaving)
    {
        Direction d = GetDirection(other);
        if (d == null) return;
        List<CurvySpline> list = new List<CurvySpline>(leaving ? d.leavingRoads : d.arrivingRoads);
        list.Sort((a, b) => a.Length.CompareTo(b.Length));
        for (int i = 0; i < list.Count; i++)
        {
            if (!result.Contains(list[i])) result.Add(list[i]);
        }
    }

    // A road between the same two crossings running the other way (a U-turn for the given road).
    public CurvySpline GetInverseConnectedRoad(CurvySpline road)
    {
        Direction d = GetRoadDirection(road);
        if (d == null) return null;
        List<CurvySpline> list = d.leavingRoads.Contains(road) ? d.arrivingRoads : d.leavingRoads;
        CurvySpline best = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != road && (best == null || list[i].Length < best.Length)) best = list[i];
        }
        return best;
    }

    // Fills the TrafficCrossPointInfo of each road ending here with the starts of the roads leaving here,
    // a U-turn only when nothing else leaves.
    public void LinkPointInfos()
    {
        for (int i = 0; i < directions.Count; i++)
        {
            for (int j = 0; j < directions[i].arrivingRoads.Count; j++)
            {
                CurvySpline road = directions[i].arrivingRoads[j];
                TrafficCrossPointInfo info = road.LastVisibleControlPoint.GetComponent<TrafficCrossPointInfo>();
                if (info == null || info.nextPoints.Count > 0) continue;
                CurvySpline uTurn = GetInverseConnectedRoad(road);
                for (int k = 0; k < directions.Count; k++)
                {
                    foreach (CurvySpline next in directions[k].leavingRoads)
                    {
                        if (next != uTurn) info.nextPoints.Add(next.FirstVisibleControlPoint);
                    }
                }
                if (info.nextPoints.Count == 0 && uTurn != null) info.nextPoints.Add(uTurn.FirstVisibleControlPoint);
            }
        }
    }
}
