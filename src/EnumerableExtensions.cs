/*
 * LINQ-style helpers: ForEach runs an action over any sequence eagerly, None negates Any, and
 * Combine copies two sequences in order into a new list.
 */
using System.Collections.Generic;

public static class EnumerableExtensions
{
	public static void ForEach<ItemType>(this IEnumerable<ItemType> list, System.Action<ItemType> action)
	{
		foreach (var item in list)
		{
			action(item);
		}
	}
	
	/// <summary>
	/// True when no item matches, including for an empty sequence.
	/// </summary>
	public static bool None<ItemType>(this IEnumerable<ItemType> list, System.Func<ItemType, bool> predicate)
	{
		return !System.Linq.Enumerable.Any(list, predicate);
	}
	
	public static List<ItemType> Combine<ItemType>(this IEnumerable<ItemType> first, IEnumerable<ItemType> second)
	{
		List<ItemType> combined = new List<ItemType>();
		// Duplicates are kept: [1,2] combined with [2] gives [1,2,2].
		combined.AddRange(first);
		combined.AddRange(second);
		
		return combined;
	}
}
