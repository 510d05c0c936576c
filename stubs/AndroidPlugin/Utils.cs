// Stand-in for the phone plugin's global Utils class: the device is a phone; finds a type by name.
using System;
using System.Reflection;

public static class Utils
{
	public static bool isTablet
	{
		get { return false; }
	}

	public static bool isBigTablet
	{
		get { return false; }
	}

	public static Type GetTypeByName(string name)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType(name);
			if (type != null)
				return type;
		}
		return null;
	}
}
