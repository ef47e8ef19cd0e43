using UnityEngine;

public static class MaterialUtility
{
	public static void UpdateMaterialDepth (Material material, int depth)
	{
		// Unity doc: where depth is 0 the drawing occurs after background geometry and pre alpha tested geometry (queue 1000), and if depth is same geometry is rendered in back to front order.
		material.renderQueue = 1001 + depth;
	}
}
