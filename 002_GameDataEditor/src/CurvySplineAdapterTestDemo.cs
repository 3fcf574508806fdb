/*
 * Holds inspector data for spline tests: a spline, a target transform, a list of spline positions
 * and nearest-point fields; its Start and Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

public class CurvySplineAdapterTestDemo : MonoBehaviour
{
    public CurvySpline spline;
    public Transform targetPoint;

    public List<TFState> tfpoints = new List<TFState>();

    [System.Serializable]
    public class TFState
    {
        public CurvySplineSegment seg;

        /// <summary>
        /// When a segment is assigned, the value is its distance along the spline divided by the
        /// spline length, e.g. 5 / 20 = 0.25, and is cached into _tf; otherwise the stored _tf is
        /// returned.
        /// </summary>
        public float tf
        {
            get
            {
                if (seg != null)
                {
                    _tf = seg.Distance / seg.Spline.Length;
                }
                return _tf;
            }
        }

        [Range(0, 1)]
        public float _tf;
        [Range(0, 0.1f)]
        public float step = 0;
    }

    private Vector3 tempVector = Vector3.zero;

    public CurvySplineSegment segmentPoint;
    public int pointCount = 8;

    public Vector3 nearstPoint = Vector3.zero;
    public float nearstTf = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
