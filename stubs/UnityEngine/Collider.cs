// Stand-in for UnityEngine (Unity 4.6): Collider.
namespace UnityEngine
{
	public class Collider : Component
	{
		internal Collider()
		{
			enabled = true;
		}

		public bool enabled { get; set; }
	}
}
