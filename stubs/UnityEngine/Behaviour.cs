// Stand-in for UnityEngine (Unity 4.6): Behaviour, a component that can be enabled or disabled.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			_enabled = ((Behaviour)original)._enabled;
			base.CopyFrom(original, map);
		}
	}
}
