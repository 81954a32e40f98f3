/*
 * In-place Fisher–Yates shuffle with one shared Random: each position n, from the end down, swaps
 * with a random index in 0..n.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	public static class IEnumerableExtensions {
		private static System.Random rng = new System.Random();

		public static void Shuffle<T>(this IList<T> list) {
			int n = list.Count;
			while (n > 1) {
				n--;
				int k = rng.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
