/*
 * Moves centerTransform to the center of the box that bounds the world positions of every item in
 * itemList, once in Start and then each frame while autoTrack is on.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformCenterPositionTrack : MonoBehaviour
{

    public Transform centerTransform;
    public List<Transform> itemList = new List<Transform>();
    public Vector3 position;
    public bool autoTrack = true;
    public void Reset()
    {
        centerTransform = transform;
    }
    void Start()
    {
        if (autoTrack)
        {
            TrackCenterPosition();
        }
    }

    void Update()
    {
        if (autoTrack)
        {
            TrackCenterPosition();
        }
    }

    delegate float compareFunction(float a, float b);

    [ContextMenu("TrackCenterPosition")]
    public void TrackCenterPosition()
    {
        // An empty list leaves the center where it is.
        if (itemList.Count > 0)
        {
            // Min starts at the largest float and max at its negation, so the first item sets
            // both. Items at (0,0,0) and (4,2,-2) give min (0,0,-2), max (4,2,0) and center
            // (2,1,-1).
            Vector3 min = Vector3.one * float.MaxValue, max = -Vector3.one * float.MaxValue;
            for (int i = 0; i < itemList.Count; i++)
            {
                min = ClampPosition(min, itemList[i].transform.position, Mathf.Min);
                max = ClampPosition(max, itemList[i].transform.position, Mathf.Max);
            }
            position = (min + max) / 2;
            centerTransform.position = position;
        }
    }

    private Vector3 ClampPosition(Vector3 current, Vector3 position, compareFunction compare)
    {
        current.x = compare(current.x, position.x);
        current.y = compare(current.y, position.y);
        current.z = compare(current.z, position.z);
        return current;
    }

}
