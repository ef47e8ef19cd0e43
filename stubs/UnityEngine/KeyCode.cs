// Stand-in for UnityEngine (Unity 4.6): KeyCode (the values used, with Unity's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32,
		A = 97,
		C = 99,
		E = 101,
		S = 115,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		F5 = 286,
		F9 = 290,
		RightControl = 305,
		LeftControl = 306,
		Mouse0 = 323
	}
}
