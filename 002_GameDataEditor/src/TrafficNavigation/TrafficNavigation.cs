/*
 * Keeps one shared navigation object that turns car-to-target requests into routes and keeps them
 * drawn. Init must run before any routing, and AddNavigation runs it once if needed. Init links
 * each road to the crossings at its two ends and fills the start and end lookup tables. After
 * that, every path in targetNavigationList is checked each frame. When an end moves,
 * FreshNavigation places both ends on roads through ResolvePoint and, if an end crossing changed,
 * runs the Dijkstra search in FindCrossPath. The static helpers build point lists, remove points
 * where the route turns back, and lay markers out from pooled world and map items.
 */
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The sat-nav: finds routes from a car to a target over the crossings (TrafficCross) that join the one-way roads
// (CurvySpline), keeps them up to date while the ends move and draws them as world markers and mini map items.
// The path classes it drives are in ../TrafficNavigation.cs.
public class TrafficNavigation : MonoBehaviour
{
    public static float staticDistanceThreshold = 3;
    public static bool staticUseInveRoadPoint = true;
    public static bool staticShowBlockToRoadPath = true;
    public static float staticLaneWidth = 4;
    public static float staticCullInverseThreshold = 0.5f;

    /// <summary>
    /// The shared object that GetInstance returns, Awake sets and OnDestroy clears.
    /// </summary>
    static TrafficNavigation instance;

    public Transform roadsParent;
    /// <summary>
    /// Before Init, a non-empty list is the only set of roads Init considers. After Init it holds
    /// only roads that have a crossing at both ends.
    /// </summary>
    public List<CurvySpline> roads = new List<CurvySpline>();
    /// <summary>
    /// If this is empty when Init runs, it is filled with every TrafficCross in the scene. Each
    /// crossing's place in this list becomes its crossIndex.
    /// </summary>
    public List<TrafficCross> crossList = new List<TrafficCross>();
    public List<TrafficNavigationSpecialArea> specialAreas = new List<TrafficNavigationSpecialArea>();
    public List<TrafficNavigationSpecialRoads> specialRoads = new List<TrafficNavigationSpecialRoads>();
    /// <summary>
    /// Copied into each new path. With it, FindCrossPath may also use a crossing's arriving roads
    /// in reverse.
    /// </summary>
    public bool supportInverse = false;
    public bool cullInversePointFlag = true;
    public TrafficWorldNavigationItems worldNavigationPathConfigure = new TrafficWorldNavigationItems();
    public TrafficMapNavigationItems mapNavigationPathConfigure = new TrafficMapNavigationItems();
    /// <summary>
    /// The live paths, which Update checks every frame.
    /// </summary>
    public List<TrafficNavigationPath> targetNavigationList = new List<TrafficNavigationPath>();

    /// <summary>
    /// Set at the end of Init, so the first AddNavigation runs Init and later calls do not.
    /// </summary>
    bool inited;
    /// <summary>
    /// Road to the crossing at its first visible control point. Only roads kept by Init have an
    /// entry, and ResolvePoint looks these up directly.
    /// </summary>
    readonly Dictionary<CurvySpline, TrafficCross> roadStartCross = new Dictionary<CurvySpline, TrafficCross>();
    /// <summary>
    /// Road to the crossing at its last visible control point, filled together with roadStartCross.
    /// </summary>
    readonly Dictionary<CurvySpline, TrafficCross> roadEndCross = new Dictionary<CurvySpline, TrafficCross>();

    public static TrafficNavigation GetInstance()
    {
        // Lookup order: the stored object, then one found in the scene, then a newly made one.
        if (instance == null)
        {
            instance = FindObjectOfType<TrafficNavigation>();
        }
        if (instance == null)
        {
            // A navigation made on demand gets plain marker templates, so routes show without scene set-up.
            instance = new GameObject("TrafficNavigation").AddComponent<TrafficNavigation>();
            TrafficWorldNavigationItems w = instance.worldNavigationPathConfigure;
            w.itemParent = new GameObject("NavigationItems").transform;
            w.itemParent.SetParent(instance.transform, false);
            w.straightItemPrefab = instance.Template("NavigationLine");
            w.dotItemPrefab = instance.Template("NavigationDot");
            TrafficMapNavigationItems m = instance.mapNavigationPathConfigure;
            m.straightItemPrefab = instance.Template("MapNavigationLine").AddComponent<Image>();
            m.dotItemPrefab = instance.Template("MapNavigationDot").AddComponent<Image>();
        }
        return instance;
    }

    /// <summary>
    /// The template is an inactive child, so its clones start inactive; the draw helpers activate
    /// each item they use.
    /// </summary>
    GameObject Template(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        go.SetActive(false);
        return go;
    }

    void Awake()
    {
        // The first object to wake keeps the slot, and later ones do not replace it.
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnDestroy()
    {
        // Cleared only by its owner, so the next GetInstance searches the scene again.
        if (instance == this)
        {
            instance = null;
        }
    }

    // Joins each road to the crossings at its two ends; roads without a crossing at both ends are left out.
    [ContextMenu("Init")]
    public void Init()
    {
        // Null entries are removed after filling, so destroyed crossings never get an index.
        if (crossList.Count == 0) crossList.AddRange(FindObjectsOfType<TrafficCross>());
        crossList.RemoveAll(c => c == null);
        // A copy is needed because roads is cleared below while the candidates are still being
        // read.
        List<CurvySpline> candidates = new List<CurvySpline>(roads);
        if (candidates.Count == 0) candidates.AddRange(roadsParent != null ? roadsParent.GetComponentsInChildren<CurvySpline>() : FindObjectsOfType<CurvySpline>());
        for (int i = 0; i < crossList.Count; i++)
        {
            // Every crossing is renumbered and reset before the roads are added back below.
            crossList[i].crossIndex = i;
            crossList[i].ClearDirections();
        }
        roads.Clear();
        roadStartCross.Clear();
        roadEndCross.Clear();
        foreach (CurvySpline road in candidates)
        {
            // A road needs two control points to have a distinct start and end.
            if (road == null || road.ControlPointCount < 2) continue;
            TrafficCross a = CrossAt(road.FirstVisibleControlPoint.position);
            TrafficCross b = CrossAt(road.LastVisibleControlPoint.position);
            // A road whose end is not inside a crossing's radius is dropped and never used for
            // routing.
            if (a == null || b == null) continue;
            // a is the start crossing and b the end one. The flag tells the two registrations
            // apart.
            a.AddRoad(b, road, true);
            b.AddRoad(a, road, false);
            roadStartCross[road] = a;
            roadEndCross[road] = b;
            roads.Add(road);
        }
        for (int i = 0; i < crossList.Count; i++)
        {
            // Run after every road is registered, so each crossing sees all its roads.
            crossList[i].LinkPointInfos();
        }
        if (specialAreas.Count == 0) specialAreas.AddRange(FindObjectsOfType<TrafficNavigationSpecialArea>());
        if (specialRoads.Count == 0) specialRoads.AddRange(FindObjectsOfType<TrafficNavigationSpecialRoads>());
        foreach (TrafficNavigationSpecialRoads special in specialRoads)
        {
            if (special.crossPointList.Count == 0) special.GetCrossPointList();
            // Special roads are set up against the numbered crossings, and only when any exist.
            if (crossList.Count > 0) special.Init(crossList);
        }
        inited = true;
    }

    TrafficCross CrossAt(Vector3 position)
    {
        TrafficCross cross = GetNearstCross(crossList, position);
        // Example: the nearest crossing is 5 away and has radius 4, so this returns null and the
        // road is left out.
        return cross != null && Vector3.Distance(cross.transform.position, position) <= cross.radius ? cross : null;
    }

    public TrafficNavigationPath AddNavigation(Transform source, Transform target, NavigationOption option)
    {
        if (!inited) Init();
        // If no map has been assigned, MiniMap.single is used.
        if (mapNavigationPathConfigure.map == null) mapNavigationPathConfigure.map = MiniMap.single;
        TrafficNavigationPath navigation = new TrafficNavigationPath(source, target);
        navigation.navigationOption = option;
        navigation.supportInverse = supportInverse;
        navigation.cullInversePointFlag = cullInversePointFlag;
        // Each path gets its own copy of the marker settings, so paths do not share drawn items.
        navigation.worldNavigation = new TrafficWorldNavigationItems(worldNavigationPathConfigure);
        navigation.mapNavigation = new TrafficMapNavigationItems(mapNavigationPathConfigure);
        targetNavigationList.Add(navigation);
        // A path with an empty end is only listed; Update removes it on the next frame.
        if (!navigation.IsNullPoint()) FreshNavigation(navigation, true);
        return navigation;
    }

    public void ClearNavigations()
    {
        for (int i = 0; i < targetNavigationList.Count; i++)
        {
            if (targetNavigationList[i] != null) targetNavigationList[i].ClearNavigationPath();
        }
        targetNavigationList.Clear();
    }

    void Update()
    {
        // The loop runs backwards because entries are removed as it goes. Only the first matching
        // case runs: remove, then full refresh, then map-only redraw.
        for (int i = targetNavigationList.Count - 1; i >= 0; i--)
        {
            TrafficNavigationPath navigation = targetNavigationList[i];
            if (navigation == null || navigation.IsNullPoint())
            {
                if (navigation != null) navigation.ClearNavigationPath();
                targetNavigationList.RemoveAt(i);
            }
            else if (navigation.sourcePoint.CheckPositionChange() || navigation.targetPoint.CheckPositionChange())
            {
                FreshNavigation(navigation, false);
            }
            else if (navigation.mapNavigation.MapScaleChange())
            {
                navigation.FreshPathNavigation_Map();
            }
        }
    }

    // Resolves both ends onto the roads, looks for a new crossing route when an end crossing changed and redraws.
    public void FreshNavigation(TrafficNavigationPath navigation, bool force)
    {
        TrafficNavigationPoint source = navigation.sourcePoint, target = navigation.targetPoint;
        // If the source cannot be placed, the target is not resolved at all. In that case the old
        // route is cleared and the drawing is refreshed empty.
        if (!ResolvePoint(source, true) || !ResolvePoint(target, false))
        {
            navigation.crossPath.Clear();
            navigation.FreshPathNavigation();
        }
        else if (force || navigation.CheckNavigationCrossChange() || navigation.CheckPointCrossError())
        {
            // The search runs from the crossing the source's road leads to, to the crossing the
            // target's road comes from.
            List<TrafficCross> crosses = FindCrossPath(source.nearstCross, target.nearstCross, navigation.supportInverse);
            navigation.CaculatePath(new TrafficWorldPath(crosses), true);
            // A target that cannot be reached still gets an empty route drawn.
            if (crosses.Count == 0) navigation.FreshPathNavigation();
        }
        else
        {
            // The crossings are unchanged, so only the path along the roads is recalculated.
            navigation.CaculatePath(navigation.CheckNavigationRoadChange());
        }
        if (source.point != null) source.FreshInfo();
        if (target.point != null) target.FreshInfo();
    }

    // Puts a point on its nearest road. A start heads for the crossing its road runs to, a target is reached from
    // the crossing its road starts at.
    bool ResolvePoint(TrafficNavigationPoint point, bool isSource)
    {
        Vector3 position = point.PointPosition;
        point.specialArea = null;
        // The first special area containing the point that has a navigation point wins.
        foreach (TrafficNavigationSpecialArea area in specialAreas)
        {
            if (area == null || !area.CheckInArea(position, true)) continue;
            if (area.navigationPoint == null) area.GetNavigationPoint();
            if (area.navigationPoint != null)
            {
                point.specialArea = area;
                break;
            }
        }
        point.specialRoad = null;
        foreach (TrafficNavigationSpecialRoads special in specialRoads)
        {
            if (special != null && special.CheckInArea(position, true))
            {
                point.specialRoad = special;
                break;
            }
        }
        // Areas are tested at PointPosition, but roads are searched at navigationPosition.
        Vector3 navigationPosition = point.navigationPosition;
        Vector3 nearst = navigationPosition;
        float tf = 0;
        CurvySpline road = point.specialRoad != null ? point.specialRoad.GetNearstRoad(navigationPosition, ref nearst, ref tf) : null;
        // A special road's result is kept only if Init registered that road. Otherwise the nearest
        // road of all is used.
        if (road == null || !roadStartCross.ContainsKey(road)) road = GetNearstRoad(roads, navigationPosition, ref nearst, ref tf);
        if (road == null) return false;
        point.nearstRoad = road;
        point.nearstWorldPosition = nearst;
        point.tf = tf;
        point.nearstControlPoint = CurvySplineAdapter.TfToSegment(road, tf);
        // Example: a road runs from crossing A to crossing B. A source on it heads for B, while a
        // target on it is reached from A.
        point.nearstCross = isSource ? roadEndCross[road] : roadStartCross[road];
        point.nearRangeCrossList.Clear();
        point.nearRangeCrossList.Add(roadStartCross[road]);
        // A road that starts and ends at the same crossing adds that crossing once.
        if (roadEndCross[road] != roadStartCross[road]) point.nearRangeCrossList.Add(roadEndCross[road]);
        // This fails when no control point segment matches the found tf.
        return point.nearstControlPoint != null;
    }

    // Shortest crossing route (Dijkstra over the roads' lengths); roads are driven backwards only with allowInverse.
    public List<TrafficCross> FindCrossPath(TrafficCross from, TrafficCross to, bool allowInverse)
    {
        List<TrafficCross> result = new List<TrafficCross>();
        if (from == null || to == null) return result;
        // distance holds the best cost found so far, and previous holds the backlink used to
        // rebuild the route.
        Dictionary<TrafficCross, float> distance = new Dictionary<TrafficCross, float> { { from, 0 } };
        Dictionary<TrafficCross, TrafficCross> previous = new Dictionary<TrafficCross, TrafficCross>();
        List<TrafficCross> open = new List<TrafficCross> { from };
        HashSet<TrafficCross> done = new HashSet<TrafficCross>();
        while (open.Count > 0)
        {
            // The open list is sorted each round so the cheapest crossing comes first. A crossing
            // may be queued several times; later copies are skipped through done.
            open.Sort((a, b) => distance[a].CompareTo(distance[b]));
            TrafficCross current = open[0];
            open.RemoveAt(0);
            if (!done.Add(current)) continue;
            // The search stops as soon as the target is settled, since its cost can no longer
            // drop.
            if (current == to) break;
            foreach (TrafficCross.Direction direction in current.directions)
            {
                // An edge costs its shortest leaving road. With allowInverse, a shorter arriving
                // road can be used instead. float.MaxValue means no usable road.
                float length = MinLength(direction.leavingRoads);
                if (allowInverse) length = Mathf.Min(length, MinLength(direction.arrivingRoads));
                if (length == float.MaxValue || direction.cross == null || done.Contains(direction.cross)) continue;
                float d = distance[current] + length;
                float old;
                if (!distance.TryGetValue(direction.cross, out old) || d < old)
                {
                    distance[direction.cross] = d;
                    previous[direction.cross] = current;
                    open.Add(direction.cross);
                }
            }
        }
        // If the target was never reached, the result is an empty list.
        if (!done.Contains(to)) return result;
        // The route is rebuilt by following backlinks. If from equals to, the loop does not run
        // and the result is just that crossing.
        for (TrafficCross c = to; c != from; c = previous[c])
        {
            result.Insert(0, c);
        }
        result.Insert(0, from);
        return result;
    }

    static float MinLength(List<CurvySpline> list)
    {
        // With no roads or only null ones, this returns float.MaxValue, which FindCrossPath treats
        // as no connection.
        float min = float.MaxValue;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null) min = Mathf.Min(min, list[i].Length);
        }
        return min;
    }

    #region static path helpers

    // Length of a crossing route along its shortest connecting roads (straight across where none joins two).
    public static float GetPathLenght(List<TrafficCross> path)
    {
        float length = 0;
        for (int i = 0; i + 1 < path.Count; i++)
        {
            // Uses the first road ConnectedRoads returns. If there is none, the straight distance
            // between the two crossings is used.
            List<CurvySpline> list = path[i].ConnectedRoads(path[i + 1], true);
            length += list.Count > 0 ? list[0].Length : Vector3.Distance(path[i].transform.position, path[i + 1].transform.position);
        }
        return length;
    }

    public static float GetPathLenght(List<Vector3> points)
    {
        // With fewer than two points, the length is 0.
        float length = 0;
        for (int i = 0; i + 1 < points.Count; i++)
        {
            length += Vector3.Distance(points[i], points[i + 1]);
        }
        return length;
    }

    public static CurvySplineSegment GetNearestPoint(CurvySpline road, Vector3 worldPosition, out Vector3 worldNearstPosition, out float tf)
    {
        return CurvySplineAdapter.GetNearestPoint(road, worldPosition, out worldNearstPosition, out tf);
    }

    public static TrafficCross GetNearstCross(List<TrafficCross> crosses, Vector3 position)
    {
        TrafficCross result = null;
        float min = float.MaxValue;
        for (int i = 0; i < crosses.Count; i++)
        {
            if (crosses[i] == null) continue;
            // Squared distances sort the same way as real ones and skip the square root. An empty
            // or all-null list returns null.
            float d = (crosses[i].transform.position - position).sqrMagnitude;
            if (d < min)
            {
                min = d;
                result = crosses[i];
            }
        }
        return result;
    }

    public static CurvySpline GetNearstRoad(List<CurvySpline> roadList, Vector3 position, ref Vector3 nearstWorldPosition, ref float tf)
    {
        CurvySpline result = null;
        float min = float.MaxValue;
        for (int i = 0; i < roadList.Count; i++)
        {
            // Roads with no points are skipped. If no road qualifies, the ref values are left
            // unchanged.
            if (roadList[i] == null || roadList[i].Count == 0) continue;
            Vector3 nearst;
            float t = CurvySplineAdapter.GetNearestPointTF(roadList[i], position, out nearst);
            float d = (nearst - position).sqrMagnitude;
            if (d < min)
            {
                min = d;
                result = roadList[i];
                nearstWorldPosition = nearst;
                tf = t;
            }
        }
        return result;
    }

    // The position lies inside the box (its height is left out with ignoreUp).
    public static bool CheckInRange(BoxCollider box, Vector3 position, bool ignoreUp)
    {
        if (box == null) return false;
        // The position is moved into the box's own space, so rotation and scale are taken into
        // account. Example: size (4,2,6) gives half (2,1,3), and local (1.5,5,-2.9) counts as
        // inside when ignoreUp is set.
        Vector3 local = box.transform.InverseTransformPoint(position) - box.center;
        Vector3 half = box.size / 2;
        return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.z) <= half.z && (ignoreUp || Mathf.Abs(local.y) <= half.y);
    }

    // Adds the road's control points from start to end, both included; -1 is the last one, a start above the end runs backwards.
    public static void AddPointToList(ref List<CurvySplineSegment> list, CurvySpline road, int startIndex, int endIndex)
    {
        if (road == null || road.ControlPointCount == 0) return;
        int last = road.ControlPointCount - 1;
        // Indexes are clamped into range. Example: with 5 points, start -1 and end 1 give s=4, e=1
        // and step -1, so points 4, 3, 2 and 1 are added.
        int s = Mathf.Clamp(startIndex < 0 ? last : startIndex, 0, last);
        int e = Mathf.Clamp(endIndex < 0 ? last : endIndex, 0, last);
        int step = s <= e ? 1 : -1;
        for (int i = s; ; i += step)
        {
            list.Add(road.ControlPoints[i]);
            if (i == e) break;
        }
    }

    // Adds the point unless it lies within minDistance of the last one.
    public static void AddPointToList(ref List<Vector3> list, Vector3 point, float minDistance)
    {
        // The test is strict, so a point exactly minDistance away is also dropped.
        if (list.Count == 0 || Vector3.Distance(list[list.Count - 1], point) > minDistance)
        {
            list.Add(point);
        }
    }

    public static void AddPointToList(ref List<Vector3> list, List<CurvySplineSegment> segments)
    {
        for (int i = 0; i < segments.Count; i++)
        {
            // The small threshold drops repeated points, such as a control point shared where two
            // roads meet.
            if (segments[i] != null) AddPointToList(ref list, segments[i].position, 0.01f);
        }
    }

    // Drops inner points where the route doubles back (turning by more than the threshold's cosine) over less than a
    // lane width; the end points (startPoint, endPoint) stay. A straight route (fullPoint) is left as it is.
    public static void CullInversePoint(ref List<Vector3> points, float laneWidth, float threshold, bool fullPoint, Vector3 startPoint, Vector3 endPoint)
    {
        if (fullPoint) return;
        for (int i = 1; i < points.Count - 1; i++)
        {
            Vector3 ab = points[i] - points[i - 1], bc = points[i + 1] - points[i];
            // A segment of near-zero length counts as turning back. With threshold 0.5, a turn of
            // more than 120 degrees counts when either side is shorter than laneWidth.
            bool back = ab.sqrMagnitude < 1e-6f || bc.sqrMagnitude < 1e-6f
                || (Vector3.Dot(ab.normalized, bc.normalized) < -threshold && Mathf.Min(ab.magnitude, bc.magnitude) < laneWidth);
            if (back)
            {
                points.RemoveAt(i);
                // The loop steps back after a removal because the neighbours have changed. The
                // loop's i++ then rechecks from the previous point, never before index 1, so the
                // first and last points stay.
                i = Mathf.Max(0, i - 2);
            }
        }
    }

    // Pieces of the route at most unit long: straight items cover each piece, dot items mark every unit.
    static List<Vector3> PathPieces(List<Vector3> points, float unit, bool straight)
    {
        List<Vector3> result = new List<Vector3>();
        // The minimum unit keeps the dot loop from running forever.
        unit = Mathf.Max(unit, 0.01f);
        float carry = 0;
        for (int i = 0; i + 1 < points.Count; i++)
        {
            Vector3 a = points[i], b = points[i + 1];
            float length = Vector3.Distance(a, b);
            if (length <= 0) continue;
            if (straight)
            {
                // Example: a segment of length 10 with unit 4 becomes 3 equal pieces of about
                // 3.33. The result is start/end pairs.
                int count = Mathf.CeilToInt(length / unit);
                for (int k = 0; k < count; k++)
                {
                    result.Add(Vector3.Lerp(a, b, (float)k / count));
                    result.Add(Vector3.Lerp(a, b, (float)(k + 1) / count));
                }
            }
            else
            {
                for (float d = carry; d <= length; d += unit)
                {
                    result.Add(Vector3.Lerp(a, b, d / length));
                    // Dot pairs are a position and the direction of its segment.
                    result.Add(b - a);
                }
                // carry is how far into the next segment its first dot falls. Example: unit 4,
                // length 10, carry 0 gives dots at 0, 4 and 8, then carry 2, so spacing stays 4
                // across the corner.
                carry = unit - Mathf.Repeat(length - carry, unit);
            }
        }
        return result;
    }

    public static void DrawNavigationPathItems(List<Vector3> points, Transform parent, ref List<GameObject> items, GameObject prefab, float unit, bool straight)
    {
        List<Vector3> pieces = PathPieces(points, unit, straight);
        // Each item takes two entries from the pieces list.
        int count = pieces.Count / 2;
        // Items beyond this draw are hidden first, and the rest are reused before new ones are
        // made.
        ClampNavigationPathWorldItems(count, ref items, straight);
        for (int i = 0; i < count; i++)
        {
            if (i >= items.Count)
            {
                GameObject item = Instantiate(prefab, parent);
                item.name = prefab.name + i;
                items.Add(item);
            }
            Transform t = items[i].transform;
            items[i].SetActive(true);
            Vector3 a = pieces[i * 2], b = pieces[i * 2 + 1];
            Vector3 direction = straight ? b - a : b;
            t.position = straight ? (a + b) / 2 : a;
            if (direction.sqrMagnitude > 0) t.rotation = Quaternion.LookRotation(direction);
            // A straight item sits at its piece's midpoint with z scaled to the piece length. A
            // dot item sits on its point facing along its segment.
            if (straight) t.localScale = new Vector3(prefab.transform.localScale.x, prefab.transform.localScale.y, direction.magnitude);
        }
    }

    public static void DrawNavigationPathItems(List<Vector3> points, MiniMap map, bool useMapScale, ref List<Image> items, GameObject prefab, float unit, bool straight)
    {
        List<Vector3> mapPoints = new List<Vector3>();
        for (int i = 0; i < points.Count; i++)
        {
            mapPoints.Add(map.WorldToMapPosition(points[i]));
        }
        // With useMapScale, the spacing is multiplied by the map's scale, because the pieces are
        // measured in map coordinates.
        List<Vector3> pieces = PathPieces(mapPoints, useMapScale ? unit * map.scale : unit, straight);
        int count = pieces.Count / 2;
        ClampNavigationPathItems(count, ref items, straight);
        for (int i = 0; i < count; i++)
        {
            if (i >= items.Count)
            {
                GameObject item = Instantiate(prefab, map.Content, false);
                item.name = prefab.name + i;
                items.Add(item.GetComponent<Image>());
            }
            RectTransform rt = items[i].rectTransform;
            items[i].gameObject.SetActive(true);
            Vector2 a = pieces[i * 2], b = pieces[i * 2 + 1];
            Vector2 direction = straight ? b - a : b;
            rt.anchoredPosition = straight ? (a + b) / 2 : a;
            // The item is rotated about z to face its direction. Example: direction (0,1) gives 90
            // degrees.
            rt.localEulerAngles = new Vector3(0, 0, (float)System.Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            // The width is the piece length, and the height comes from the prefab.
            if (straight) rt.sizeDelta = new Vector2(direction.magnitude, prefab.GetComponent<RectTransform>().sizeDelta.y);
        }
    }

    // Keeps at most count items: the rest are hidden, or destroyed and removed with destroyItems (straight only names the kind).
    public static void ClampNavigationPathWorldItems(int count, ref List<GameObject> items, bool straight = true, bool destroyItems = false)
    {
        // Null entries are removed first, then items are handled from the end down to count.
        items.RemoveAll(item => item == null);
        for (int i = items.Count - 1; i >= count; i--)
        {
            if (destroyItems)
            {
                Destroy(items[i]);
                items.RemoveAt(i);
            }
            else
            {
                items[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Works like the world version, acting on each component's game object.
    /// </summary>
    public static void ClampNavigationPathItems<T>(int count, ref List<T> items, bool straight = true, bool destroyItems = false) where T : Component
    {
        items.RemoveAll(item => item == null);
        for (int i = items.Count - 1; i >= count; i--)
        {
            if (destroyItems)
            {
                Destroy(items[i].gameObject);
                items.RemoveAt(i);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
