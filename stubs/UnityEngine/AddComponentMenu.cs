// Stand-in for UnityEngine (Unity 4.6): AddComponentMenu attribute (editor only; no effect here).
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
