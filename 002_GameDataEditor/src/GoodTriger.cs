using UnityEngine;

public class GoodTriger : MonoBehaviour
{
	public int totleGoods;

	public Transform[] goods;

	private void Start()
	{
		for (int i = 0; i < goods.Length; i++)
		{
			// Goods are moved out from under this object's root so they stay in the scene
			// independently of it.
			goods[i].parent = base.transform.root.parent;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Counts by exact object name, so only colliders named "good" change the total and post
		// "GoodChange".
		if (other.gameObject.name == "good")
		{
			totleGoods--;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "good")
		{
			totleGoods++;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}
}
