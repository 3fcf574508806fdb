/*
 * A generic MonoBehaviour singleton. Instance returns the first registered T or one found in the
 * scene, and Awake destroys the GameObjects of later duplicates.
 */
using UnityEngine;

// wSingleton
public class wSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;

    // Get instance
	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<T>();
			}
			
			return m_instance;
		}
	}

	public virtual void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this as T;
		}
		else
		{
			if (this != m_instance)
			{
				Object.Destroy(gameObject);
			}
		}
	}
}
