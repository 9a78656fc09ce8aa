/*
 * Random.Range over ints excludes Count, so every index can be drawn; the list must hold at least
 * one element.
 */
using System.Collections.Generic;

public static class ListExtensions {
	// ランダムに1つ取り出してリストから除く
	public static T GetAndRemoveAtRandom<T>(this List<T> list) {
		int index = UnityEngine.Random.Range(0, list.Count);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}
}
