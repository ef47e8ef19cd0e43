using UnityEngine;

/// <summary>
/// Holds data about video frame.
/// </summary>
public class FrameData
{
	/// <summary>
	/// Zero-based order of the frame, used for its file name.
	/// </summary>
	public int FrameIndex;
	/// <summary>
	/// Rows run bottom to top; the serializer flips them.
	/// </summary>
	public Color32[] Pixels;
}
