using System;
using System.Globalization;

public static class FileUtility
{
	/// <summary>
	/// Local date and time usable in a file name, for example "2015-03-07 14-05-09".
	/// </summary>
	public static string GetCurrentDate()
	{
		return DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
	}
}
