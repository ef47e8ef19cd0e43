using UnityEngine;

public static class UnityUtility
{
	public static Color ToColor(RgbaColor color)
	{
		return new Color(color.Red, color.Green, color.Blue, color.Alpha);
	}

	/// <summary>
	/// Like GetComponent, but also searches the children, inactive ones included; null when none
	/// is found.
	/// </summary>
	public static T GetInactiveComponent<T>(this Component component) where T : Component
	{
		T[] components = component.GetComponentsInChildren<T>(true);
		return components.Length > 0 ? components[0] : null;
	}
}
