using UnityEngine;
/// <summary>
/// Raycast overloads matching Physics.Raycast. A hit whose trigger state does not fit ColliderType
/// is skipped by casting again from just past it. Each skipped hit adds one recursion level, and
/// hitInfo ends as the accepted hit or the final miss.
/// </summary>
public class PhysicsCast
{
    public enum ColliderType
    {
        BothTriggerAndCollider,
        OnlyTrigger,
        OnlyCollider
    }
    /// <summary>
    /// The step past a skipped hit before recasting keeps the next cast from starting on the same
    /// surface. A larger value can jump over thin colliders.
    /// </summary>
    public static float nextCastIntervalDistance = 0.001f;
    /// <summary>
    /// A null collider never matches.
    /// </summary>
    public static bool CheckColliderType(Collider collider , ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        bool resultFlag = false;
        if(collider != null)
        {
            if (colliderType == ColliderType.BothTriggerAndCollider
                || (colliderType == ColliderType.OnlyCollider && collider.isTrigger == false)
                || (colliderType == ColliderType.OnlyTrigger && collider.isTrigger == true)
                )
            {
                resultFlag = true;
            }
        }
        return resultFlag;
    }

    public static bool Raycast(Ray ray , ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        RaycastHit hitInfo;
        return Raycast(ray,out hitInfo,colliderType);
            
    }
    public static bool Raycast(Ray ray,out RaycastHit hitInfo, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        // With no distance the cast is unbounded, so it recurses until a matching hit or until
        // nothing more lies along the ray.
        bool resultFlag = Physics.Raycast(ray, out hitInfo);
        if (resultFlag && !CheckColliderType(hitInfo.collider, colliderType))
        {
            return Raycast(new Ray(hitInfo.point + ray.direction.normalized * nextCastIntervalDistance, ray.direction), out hitInfo, colliderType);
        }
        return resultFlag;
    }
    public static bool Raycast(Ray ray, float maxDistance, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        RaycastHit hitInfo;
        return Raycast(ray, out hitInfo, maxDistance, colliderType);
    }
    public static bool Raycast(Ray ray, out RaycastHit hitInfo,float maxDistance,  ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        bool resultFlag = Physics.Raycast(ray, out hitInfo, maxDistance);
        if (resultFlag && !CheckColliderType(hitInfo.collider, colliderType))
        {
            // Max 10 with a skipped hit at 4 leaves 6, measured from the new origin. The small
            // step itself is not subtracted.
            maxDistance -= (hitInfo.point - ray.origin).magnitude;
            return Raycast(new Ray(hitInfo.point + ray.direction.normalized * nextCastIntervalDistance, ray.direction), out hitInfo, maxDistance, colliderType);
        }
        return resultFlag;
    }

    public static bool Raycast(Ray ray, float maxDistance, int layerMask, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        RaycastHit hitInfo;
        return Raycast(ray, out hitInfo, maxDistance, layerMask, colliderType);
    }
    public static bool Raycast(Ray ray, out RaycastHit hitInfo , float maxDistance, int layerMask, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        bool resultFlag = Physics.Raycast(ray, out hitInfo, maxDistance, layerMask);
        // layerMask is applied again on every recast.
        if (resultFlag && !CheckColliderType(hitInfo.collider, colliderType))
        {
            maxDistance -= (hitInfo.point - ray.origin).magnitude;
            return Raycast(new Ray(hitInfo.point + ray.direction.normalized * nextCastIntervalDistance, ray.direction), out hitInfo, maxDistance, layerMask, colliderType);
        }
        return resultFlag;
    }
    public static bool Raycast(Vector3 origin, Vector3 direction, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        RaycastHit hitInfo;
        return Raycast(origin,direction,out hitInfo, colliderType);
    }
    public static bool Raycast(Vector3 origin, Vector3 direction , out RaycastHit hitInfo, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        bool resultFlag = Physics.Raycast(origin, direction, out hitInfo);
        if (resultFlag && !CheckColliderType(hitInfo.collider, colliderType))
        {
            // direction is normalized only for the step; the recast uses direction as given.
            return Raycast(hitInfo.point + direction.normalized * nextCastIntervalDistance, direction, out hitInfo, colliderType);
        }
        return resultFlag;
    }
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        RaycastHit hitInfo;
        return Raycast(origin, direction, out hitInfo, maxDistance, colliderType);
    }
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo , float maxDistance, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        bool resultFlag = Physics.Raycast(origin, direction, out hitInfo, maxDistance);
        if (resultFlag && !CheckColliderType(hitInfo.collider, colliderType))
        {
            return Raycast(hitInfo.point + direction.normalized * nextCastIntervalDistance, direction, out hitInfo , maxDistance - (hitInfo.point - origin).magnitude, colliderType);
        }
        return resultFlag;
    }
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        RaycastHit hitInfo;
        return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, colliderType);
    }
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo , float maxDistance, int layerMask, ColliderType colliderType = ColliderType.BothTriggerAndCollider)
    {
        bool resultFlag = Physics.Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
        if (resultFlag && !CheckColliderType(hitInfo.collider, colliderType))
        {
            return Raycast(hitInfo.point + direction.normalized * nextCastIntervalDistance, direction, out hitInfo, maxDistance - (hitInfo.point - origin).magnitude, layerMask, colliderType);
        }
        return resultFlag;
    }
}
