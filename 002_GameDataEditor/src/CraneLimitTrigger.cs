/*
 * Counts eligible colliders overlapping this trigger: enter and exit events are filtered by
 * TriggerCondition, then DealCollider adds or removes them in colliderList without duplicates, and
 * hitCount re-filters the list before counting.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraneLimitTrigger : MonoBehaviour
{
    /// <summary>
    /// Reading it removes entries that fail the enter condition, including destroyed colliders and
    /// ones now under this object's root.
    /// </summary>
    public int hitCount
    {
        get
        {
            for (int i = colliderList.Count - 1; i >= 0; i--)
            {
                if (!TriggerCondition(colliderList[i], true)) colliderList.RemoveAt(i);
            }
            return colliderList.Count;
        }
    }

    public List<Collider> colliderList = new List<Collider>();

    void OnTriggerEnter(Collider other)
    {
        if (TriggerCondition(other, true))
        {
            DealCollider(other, true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (TriggerCondition(other, false))
        {
            DealCollider(other, false);
        }
    }

    public void DealCollider(Collider other, bool addFlag)
    {
        for (int i = colliderList.Count - 1; i >= 0; i--)
        {
            if (colliderList[i] == null)
            {
                colliderList.RemoveAt(i);
            }
        }
        if (other != null)
        {
            if (addFlag)
            {
                if (!colliderList.Contains(other))
                {
                    colliderList.Add(other);
                }
            }
            else
            {
                if (colliderList.Contains(other))
                {
                    colliderList.Remove(other);
                }
            }
        }
    }

    /// <summary>
    /// Accepts solid colliders, and trigger colliders only when their name holds Water but not
    /// Pipe; on enter it also rejects anything sharing this object's root, while on exit that check
    /// is skipped so a collider can still be removed.
    /// </summary>
    public bool TriggerCondition(Collider other, bool enterFlag)
    {
        if (other != null)
        {
            if (!other.isTrigger || ((other.name.Contains("Water") && !other.name.Contains("Pipe"))))
            {
                if (!enterFlag || other.transform.root != transform.root)
                {
                    return true;
                }
            }
        }
        return false;
    }

}
