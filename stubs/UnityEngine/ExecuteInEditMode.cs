// Stand-in for UnityEngine (Unity 4.6): ExecuteInEditMode attribute (editor only; no effect here).
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
