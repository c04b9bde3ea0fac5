/*
 * List helpers: a membership test that returns false for null or empty lists, and an in-place
 * random shuffle that uses one shared static generator.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
	static Random rng = new Random ();

	public static bool IsContains<T> (this List<T> list, T item)
	{
		if (list == null || list.Count == 0) {
			return false;
		}
		return list.Contains (item);
	}

	public static void Shuffle<T> (this IList<T> list)
	{
		int n = list.Count;
		while (n > 1) {
			n--;
			// Fisher–Yates step: index n swaps with a random index from 0 through n, so an element
			// can also stay where it is.
			int k = rng.Next (n + 1);
			T value = list [k];
			list [k] = list [n];
			list [n] = value;
		}
	}
}
