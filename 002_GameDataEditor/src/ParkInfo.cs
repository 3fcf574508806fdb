using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parking progress bar shown while a car stands in a park area: SetType shows the marker of
/// that park type, SetBar fills the bar (0 to 1).
/// </summary>
public class ParkInfo : MonoBehaviour
{
	public Image bar;
	public GameObject[] types = new GameObject[0];

	public void SetType(int type)
	{
		for (int i = 0; i < types.Length; i++)
		{
			if (types[i] != null)
			{
				types[i].SetActive(i == type);
			}
		}
	}

	public void SetBar(float progress)
	{
		if (bar != null)
		{
			bar.fillAmount = progress;
		}
	}
}
