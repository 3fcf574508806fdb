// Stand-in for Simple Waypoint System's SWS.splineMove: a DOTween tween that moves the object along the
// straight lines through the children of pathContainer at speed units per second.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform pathContainer;
        public float speed = 5f;
        public Tweener tween;
        float progress;

        public void StartMove()
        {
            Stop();
            var points = new List<Vector3>();
            if (pathContainer != null) foreach (Transform t in pathContainer) points.Add(t.position);
            if (points.Count == 0) points.Add(transform.position);
            float total = 0;
            for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
            tween = DOTween.To(() => progress, x => { progress = x; Place(points, x * total); }, 1f, speed > 0 ? total / speed : 0f).SetEase(Ease.Linear);
        }

        void Place(List<Vector3> points, float distance)
        {
            for (int i = 1; i < points.Count; i++)
            {
                float d = Vector3.Distance(points[i - 1], points[i]);
                if (distance <= d || i == points.Count - 1) { transform.position = Vector3.Lerp(points[i - 1], points[i], d > 0 ? distance / d : 1f); return; }
                distance -= d;
            }
            transform.position = points[0];
        }

        public void Pause(float seconds = 0f)
        {
            if (tween != null) tween.Pause();
            if (seconds > 0) Invoke("Resume", seconds);
        }
        public void Resume() { if (tween != null) tween.Play(); }
        public void Stop()
        {
            if (tween != null) tween.Kill();
            tween = null;
            progress = 0;
        }
    }
}
