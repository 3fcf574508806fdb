/*
 * Moves an object onto ground found by raycasting straight down through a vertical window around
 * its position, against groundLayer. The static core casts from detectOffset above the point over
 * twice that distance, ignores trigger hits, filters hits by GroundPositionType and takes the
 * highest one left. The instance wrapper can also turn the object's up axis to the hit normal
 * while keeping its heading. SetTOGround can run in Awake, in Start or from the context menu. With
 * checkGroudObject, it first grounds a SetGroundPosition found on the hit collider and then casts
 * again.
 */
using UnityEngine;

class SetGroundPosition : MonoBehaviour
{
    /// <summary>
    /// Higher counts only hits at or above the object's own height, Lower only hits at or below it,
    /// and Both counts all hits. The highest counted hit wins.
    /// </summary>
    public enum GroundPositionType
    {
        Higher,
        Lower,
        Both,
    }

    public Vector3 groundPosiiton = Vector3.zero;
    /// <summary>
    /// Half the height of the ray window. With 1, the ray starts 1 unit above the object and
    /// travels 2, so ground within 1 unit up or down is found.
    /// </summary>
    public int groundDetectOffset = 1;
    public float upOffset = 0.05f;

    public LayerMask groundLayer;
    public GroundPositionType positionType = GroundPositionType.Both;

    public bool setTOGroundInAwake = false;
    public bool setTOGroundStart = false;
    public bool setUpDirection =false;
    public bool checkGroudObject=false;
    void Awake ()
    {
        if (setTOGroundInAwake)
        {
            SetTOGround();
        }
    }

    void Start()
    {
        if(setTOGroundStart)
        {
            SetTOGround();
        }
    }

    [ContextMenu("SetTOGround")]
    public void SetTOGround()
    {
        // While the object is inactive, its own colliders are not hit by the raycasts below.
        gameObject.SetActive(false);
        if (checkGroudObject)
        {
            Collider tempCollider = null;
            SetGroundPosition setGround = null;
            // upOffset lifts the result above the hit. With the default 0.05, a hit at y 2 places
            // the object at y 2.05.
            groundPosiiton = GetGroundPosition(gameObject.transform.position,out tempCollider, positionType) + upOffset * Vector3.up;

            if (tempCollider != null)
            {
                // If the ground carries a SetGroundPosition, that object is grounded first and
                // this cast is repeated, so this object lands on the ground's new height. Nested
                // cases chain downward.
                setGround = tempCollider.GetComponentInParent<SetGroundPosition>();
            }
            if (setGround != null)
            {
                setGround.SetTOGround();
                groundPosiiton = GetGroundPosition(gameObject.transform.position, out tempCollider, positionType) + upOffset * Vector3.up;
            }
        }
        else
        {
            groundPosiiton = GetGroundPosition(gameObject.transform.position, positionType) + upOffset * Vector3.up;
        }
        gameObject.transform.position = groundPosiiton;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// If no hit qualifies, the source position itself is returned.
    /// </summary>
    public Vector3 GetGroundPosition(Vector3 sourcePosition, GroundPositionType targetPositionType = GroundPositionType.Both)
    {
        Collider tempCollider;
        return GetGroundPosition(sourcePosition, out tempCollider, targetPositionType);
    }

    Vector3 GetGroundPosition(Vector3 sourcePosition, out Collider groundCollider,GroundPositionType targetPositionType = GroundPositionType.Both)
    {
        Vector3 normal = Vector3.zero;
        Vector3 pos = GetGroundPosition(sourcePosition, groundDetectOffset, groundLayer,ref normal,out groundCollider,targetPositionType);
        if(setUpDirection)
        {
            // Keeps the heading: the current yaw is saved, the up axis is set to the normal, then
            // the change in yaw is rotated back out around local y.
            float curValue = transform.rotation.eulerAngles.y;
            transform.up = normal;
            transform.Rotate(0, -(transform.rotation.eulerAngles.y - curValue), 0, Space.Self);
        }
        return pos;
    }

    public static Vector3 GetGroundPosition(Vector3 sourcePosition,float detectOffset, int layerMask, out Collider hitCollider,GroundPositionType targetPositionType=GroundPositionType.Both)
    {
        Vector3 normal = Vector3.zero;
        return GetGroundPosition(sourcePosition, detectOffset, layerMask, ref normal, out hitCollider, targetPositionType);
    }


    public static Vector3 GetGroundPosition(Vector3 sourcePosition, float detectOffset,int layerMask,ref Vector3 normal,out Collider hitCollider, GroundPositionType targetPositionType = GroundPositionType.Both)
    {
        Vector3 targetGroundPos = sourcePosition;
        // The ray starts detectOffset above the source and is 2*detectOffset long, so it ends
        // detectOffset below the source.
        RaycastHit[] hitInfos = Physics.RaycastAll(sourcePosition + Vector3.up * detectOffset, -Vector3.up, detectOffset * 2, layerMask);

        // Starts at float.MinValue so the first qualifying hit always wins. Heights are compared
        // rather than relying on hit order, and a later hit at equal height replaces an earlier
        // one.
        float groundPosY = float.MinValue;
        Collider targetCollider = null;
        for (int i = 0; i < hitInfos.Length; i++)
        {
            if (hitInfos[i].collider.isTrigger)
            {
                continue;
            }
            // For example, with the source at y 5 and hits at 5.5 and 4.2, Higher and Both choose
            // 5.5 and Lower chooses 4.2.
            if (targetPositionType == GroundPositionType.Both || (targetPositionType == GroundPositionType.Higher && hitInfos[i].point.y >= sourcePosition.y) || (targetPositionType == GroundPositionType.Lower && hitInfos[i].point.y <= sourcePosition.y))
            {
                if (hitInfos[i].point.y >= groundPosY)
                {
                    targetGroundPos = hitInfos[i].point;
                    normal = hitInfos[i].normal; 
                    targetCollider = hitInfos[i].collider;
                    groundPosY = hitInfos[i].point.y;

                }
            }

        }
        // Null when no hit qualifies, in which case normal keeps the value passed in.
        hitCollider = targetCollider;
        return targetGroundPos;
    }
}
