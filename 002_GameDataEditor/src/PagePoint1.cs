/*
 * Draws one indicator dot per page of the PageSelect selector and highlights the dot for its
 * current page. Start schedules Creat, which rebuilds the dots and lays them out. Update re-skins
 * them every frame and, when freashPositionInRuntime is set, lays them out again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PagePoint1 : MonoBehaviour
{
	public Sprite choosePoint, noChoosePoint;

	public List<Image> points = new List<Image>();

    public float xDistance = 10;

    public float yDistance = 0;


	public Vector2 positionOffset = Vector2.zero;


	public PageSelect selector;

	public bool freashPositionInRuntime;

	private void Start ()
	{
		points.Clear ();
		// Creat is called by name after 0.1 s, so Update runs with an empty list for the first
		// frames.
		Invoke ("Creat", 0.1f);
	}

	public void Creat ()
	{
		for (int i = 0; i < points.Count; i++) {
			if (points [i] != null) {
				Destroy (points [i].gameObject);
			}
		}
		points.Clear ();
		//清楚原来的点

		for (int i = 0; i < selector.maxPage; i++) {
			GameObject g = new GameObject ();
			g.AddComponent<Image> ();

			// Zero size until FreashPoint's SetNativeSize gives the dot its sprite's size.
			g.GetComponent<Image> ().rectTransform.sizeDelta = Vector2.zero;

			g.name = "point" + i;
			g.transform.SetParent (transform);

			g.transform.localScale = Vector3.one;
			points.Add (g.GetComponent<Image> ());
		}
        FreashPosition();
	}

	void FreashPosition ()
	{
		for (int i = 0; i < points.Count; i++) {
			// Dot i sits at i times the spacing plus the offset; with xDistance 10 and three dots,
			// x is 0, 10 and 20.
			points [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (i * xDistance, i * yDistance) + positionOffset;
		}
	}

	private void FreashPoint ()
	{
		if (points.Count == 0) {
			return;
		}
		for (int i = 0; i < points.Count; i++) {
			points [i].sprite = noChoosePoint;
			points [i].SetNativeSize ();
		}
		// selector.nowPage must lie in 0..Count-1 or this indexing throws.
		points [selector.nowPage].sprite = choosePoint;
		points [selector.nowPage].SetNativeSize ();
	}

	private void Update ()
	{
		if (freashPositionInRuntime) {
			FreashPosition ();
		}
		FreashPoint ();
	}


}
