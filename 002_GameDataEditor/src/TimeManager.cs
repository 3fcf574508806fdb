using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's time scale. scale drives Time.timeScale, except while time is frozen: FreezeTime
/// holds time at 0 for a requester until that requester calls UnFreezeTime, and time stays frozen
/// while any live requester still holds it.
/// </summary>
public static class TimeManager
{
	private static float m_scale = 1f;
	private static List<GameObject> freezeRequesters = new List<GameObject>();

	public static float scale
	{
		get { return m_scale; }
		set
		{
			m_scale = value;
			Apply();
		}
	}

	/// <summary>
	/// Requesters destroyed without unfreezing no longer hold time.
	/// </summary>
	public static bool IsTimeFreeze
	{
		get
		{
			freezeRequesters.RemoveAll(requester => requester == null);
			return freezeRequesters.Count > 0;
		}
	}

	public static void FreezeTime(GameObject requester)
	{
		if (!freezeRequesters.Contains(requester))
		{
			freezeRequesters.Add(requester);
		}
		Apply();
	}

	public static void UnFreezeTime(GameObject requester)
	{
		freezeRequesters.Remove(requester);
		Apply();
	}

	private static void Apply()
	{
		Time.timeScale = IsTimeFreeze ? 0f : m_scale;
	}
}
