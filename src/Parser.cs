using System;
using System.Globalization;

public static class Parser
{
	/// <summary>
	/// The value as T, or fallback when it can't be converted.
	/// </summary>
	public static T To<T>(object value, T fallback)
	{
		try
		{
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return fallback;
		}
	}
}
