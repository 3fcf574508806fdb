using UnityEngine;

/// <summary>
/// One lamp of a FlashLightControl chain: on shows onItem, off shows offItem.
/// </summary>
public class FlashLight : MonoBehaviour
{
	public GameObject onItem;
	public GameObject offItem;
	public bool isOn;

	public void SetLightState(bool flag)
	{
		isOn = flag;
		if (onItem != null)
		{
			onItem.SetActive(flag);
		}
		if (offItem != null)
		{
			offItem.SetActive(!flag);
		}
	}
}
