// Stand-in for Unity's UnityEngine.RectTransform: anchors, pivot and size; rect computed from the
// parent's rect as Unity's layout does (nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

		public RectTransform() { }

		internal static void Adopt(Transform from, RectTransform to)
		{
			from.CopyTo(to);
			to.m_GameObject = from.m_GameObject;
			to.m_Parent = from.m_Parent;
			if (to.m_Parent != null) to.m_Parent.m_Children[to.m_Parent.m_Children.IndexOf(from)] = to;
			foreach (Transform c in from.m_Children) { c.m_Parent = to; to.m_Children.Add(c); }
			from.m_Children.Clear();
			from.m_Destroyed = true;
		}

		internal override void CopyTo(Transform t)
		{
			base.CopyTo(t);
			if (t is RectTransform r) { r.m_AnchorMin = m_AnchorMin; r.m_AnchorMax = m_AnchorMax; r.m_SizeDelta = m_SizeDelta; r.m_Pivot = m_Pivot; }
		}

		Rect ParentRect { get { return parent is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height); } }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchoredPosition
		{
			get { Vector2 r = AnchorReference(); return new Vector2(localPosition.x - r.x, localPosition.y - r.y); }
			set { Vector2 r = AnchorReference(); localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); Vector3 p = localPosition; localPosition = new Vector3(p.x, p.y, value.z); }
		}
		/// Where the anchors put the pivot, in the parent's local space.
		Vector2 AnchorReference()
		{
			Rect pr = ParentRect;
			float ax = Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), ay = Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y);
			return parent is RectTransform ? new Vector2(pr.x + ax * pr.width, pr.y + ay * pr.height) : Vector2.zero;
		}
		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = (m_AnchorMax.x - m_AnchorMin.x) * pr.width + m_SizeDelta.x;
				float h = (m_AnchorMax.y - m_AnchorMin.y) * pr.height + m_SizeDelta.y;
				return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
			}
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set { Vector2 d = value - offsetMin; m_SizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set { Vector2 d = value - offsetMax; m_SizeDelta += d; anchoredPosition += Vector2.Scale(d, m_Pivot); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Rect pr = ParentRect;
			int i = (int)axis;
			Vector2 s = m_SizeDelta;
			s[i] = size - (m_AnchorMax[i] - m_AnchorMin[i]) * (i == 0 ? pr.width : pr.height);
			m_SizeDelta = s;
		}
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Left || edge == Edge.Right ? 0 : 1;
			bool end = edge == Edge.Right || edge == Edge.Top;
			Vector2 min = m_AnchorMin, max = m_AnchorMax; min[axis] = end ? 1 : 0; max[axis] = end ? 1 : 0;
			m_AnchorMin = min; m_AnchorMax = max;
			Vector2 s = m_SizeDelta; s[axis] = size; m_SizeDelta = s;
			Vector2 p = anchoredPosition; p[axis] = end ? -inset - size * (1 - m_Pivot[axis]) : inset + size * m_Pivot[axis];
			anchoredPosition = p;
		}
		/// <summary>
		/// A null array or one shorter than four throws here; Unity instead logs an error and
		/// leaves the array alone.
		/// </summary>
		public void GetLocalCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
			corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
		}
		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
		}
	}
}
