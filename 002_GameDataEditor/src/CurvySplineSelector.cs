/*
 * Gathers CurvySpline components below root into childrenSpline, keeping only those whose direct
 * parent's name contains parentKeyStr.
 */
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public class CurvySplineSelector : MonoBehaviour {
    public Transform root;
    public string parentKeyStr;
    /// <summary>
    /// 搜寻spline列表
    /// </summary>
    public List<CurvySpline> childrenSpline = new List<CurvySpline>();
    /// <summary>
    /// 要克隆出来的spline列表
    /// </summary>
    public List<CurvySpline> cloneSplineList = new List<CurvySpline>();
    /// <summary>
    /// spline插值方式选择
    /// </summary>
    public CurvyInterpolation interpolationType;

    void Start()
    {

    }

    void Update()
    {

    }

    [ContextMenu("SearchChildrenSpline")]
    public void SearchChildrenSpline()
    {
        // Without a root the method returns before clearing, so the previous list stays as it is.
        if (root == null) return;
        childrenSpline.Clear();
        SearchChildrenSpline(root, ref childrenSpline);
    }

    public void SearchChildrenSpline(Transform target, ref List<CurvySpline> resultList)
    {
        // Depth-first over children: a child holding a CurvySpline ends the descent on that branch
        // whether or not it is kept, and other children are searched recursively.
        for (int i = 0; i < target.childCount; i++)
        {
            Transform childTarget = target.GetChild(i);
            CurvySpline curvySpline = childTarget.gameObject.GetComponent<CurvySpline>();
            if (curvySpline != null)
            {
                // The name tested is the parent's (target), not the child's.
                if (target.name.Contains(parentKeyStr))
                {
                    resultList.Add(curvySpline);
                }
            }
            else
            {
                SearchChildrenSpline(childTarget, ref resultList);
            }
        }
    }
}
