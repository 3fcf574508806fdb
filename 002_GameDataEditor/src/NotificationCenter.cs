using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Delivers named notifications. PostNotification calls, on every live observer of that name, the
/// observer's method of the same name (any access level, declared on its class or a base class),
/// passing a Notification when the method takes one. Observers without such a method are skipped.
/// </summary>
public class NotificationCenter
{
	public const int seconds_of_a_day = 86400;

	private static NotificationCenter defaultCenter;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
			{
				defaultCenter = new NotificationCenter();
			}
			return defaultCenter;
		}
	}

	/// <summary>
	/// One observer is kept once per name, however often it is added.
	/// </summary>
	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
		{
			list = new List<Component>();
			observers[name] = list;
		}
		if (!list.Contains(observer))
		{
			list.Add(observer);
		}
	}

	public void PostNotification(Component aSender, string aName)
	{
		PostNotification(aSender, aName, null);
	}

	public void PostNotification(Component aSender, string aName, Hashtable aData)
	{
		List<Component> list;
		if (!observers.TryGetValue(aName, out list))
		{
			return;
		}
		list.RemoveAll(observer => observer == null);
		Notification notification = new Notification(aSender, aName, aData);
		foreach (Component observer in list.ToArray())
		{
			if (observer == null)
			{
				continue;
			}
			MethodInfo method = FindMethod(observer.GetType(), aName);
			if (method != null)
			{
				method.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new object[] { notification }, null);
			}
		}
	}

	private static MethodInfo FindMethod(System.Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name == name && (parameters.Length == 0 || parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(Notification))))
				{
					return method;
				}
			}
		}
		return null;
	}

	public class Notification
	{
		public Component sender;
		public string name;
		public Hashtable data;

		public Notification(Component aSender, string aName, Hashtable aData)
		{
			sender = aSender;
			name = aName;
			data = aData;
		}
	}
}
