/*
 * An integer width and height pair. The float constructor rounds, so 1919.6 by 1080.2 becomes 1920
 * by 1080, and ToString gives "1920,1080".
 */
using UnityEngine;

public struct Resolution
{
	public Resolution (float width, float height) : this(Mathf.RoundToInt (width), Mathf.RoundToInt (height))
	{
	}

    public Resolution(int width, int height)
    {
        Width = width;
        Height = height;
    }

    public int Width { get; private set; }

    public int Height { get; private set; }

	public float GetAspectRatio ()
	{
        return MathUtility.GetAspectRatio (Width, Height);
	}

	public override string ToString ()
	{
		return string.Format ("{0},{1}", Width, Height);
	}
}
