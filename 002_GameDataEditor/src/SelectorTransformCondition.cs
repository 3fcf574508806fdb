/*
 * Filters a selector's results by one transform value compared with targetValue. Each Cull method
 * reads a single value from every result and removes the result when CompareFloat rejects it. The
 * values read are local position x, y or z, the world rotation's Euler angle x, y or z, or local
 * scale x, y or z. Removal is in place on the shared results list, so several Cull calls combine
 * as an AND of their tests. flag chooses the test for all of them at once.
 */
using UnityEngine;

public class SelectorTransformCondition : SelectorCondition
{
    /// <summary>
    /// The value each result is compared with. For rotations it is in degrees, and eulerAngles
    /// reports 0 to 360, so a tilt of -90 is read as 270.
    /// </summary>
    public float targetValue;
    /// <summary>
    /// 0 keeps values equal to targetValue, 1 keeps greater ones and -1 keeps smaller ones. Any
    /// other value removes every result.
    /// </summary>
    public int flag;

    void Start()
    {

    }

    void Update()
    {

    }

    [ContextMenu("CullTranformLocalPositionX")]
    public void CullTranformLocalPositionX()
    {
        // After RemoveAt, i-- makes the loop re-read the item that slid into this index.
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                // For example, with flag 1 and targetValue 0, a result at local x 2 is kept, while
                // results at 0 or -1 are removed.
                if (!CompareFloat(targetSelector.results[i].transform.localPosition.x, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalPositionY")]
    public void CullTranformLocalPositionY()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.localPosition.y, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalPositionZ")]
    public void CullTranformLocalPositionZ()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.localPosition.z, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalRotationX")]
    public void CullTranformLocalRotationX()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                // Reads transform.rotation, the world rotation, as Euler degrees from 0 to 360,
                // not the local rotation.
                if (!CompareFloat(targetSelector.results[i].transform.rotation.eulerAngles.x, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalRotationY")]
    public void CullTranformLocalRotationY()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.rotation.eulerAngles.y, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalRotationZ")]
    public void CullTranformLocalRotationZ()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.rotation.eulerAngles.z, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalScaleX")]
    public void CullTranformLocalScaleX()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.localScale.x, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalScaleY")]
    public void CullTranformLocalScaleY()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.localScale.y, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    [ContextMenu("CullTranformLocalScaleZ")]
    public void CullTranformLocalScaleZ()
    {
        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            {
                if (!CompareFloat(targetSelector.results[i].transform.localScale.z, targetValue, flag))
                {
                    targetSelector.results.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// flag 0 uses exact float equality, so a computed 0.30000001 does not match 0.3. Returns false
    /// for any flag other than 0, 1 or -1.
    /// </summary>
    public bool CompareFloat(float a, float b, int flag)
    {
        bool correct = false;
        if (flag == 0)
        {
            if (a == b)
            {
                correct = true;
            }
        }
        else if (flag == 1)
        {
            if (a > b)
            {
                correct = true;
            }
        }
        else if (flag == -1)
        {
            if (a < b)
            {
                correct = true;
            }
        }
        return correct;
    }
}
