using UnityEngine;

/// <summary>
/// Base of the conditions that cull a ComponentSelector's results.
/// </summary>
public class SelectorCondition : MonoBehaviour
{
	public ComponentSelector targetSelector;

	/// <summary>
	/// Binds to the selector on this object, adding one when there is none.
	/// </summary>
	public virtual void Reset()
	{
		targetSelector = GetComponent<ComponentSelector>();
		if (targetSelector == null)
		{
			targetSelector = gameObject.AddComponent<ComponentSelector>();
		}
	}

	public virtual void CullResult()
	{
	}
}
