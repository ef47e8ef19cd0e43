// Stand-in for UnityEngine (Unity 4.6): BoxCollider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		internal BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}
}
