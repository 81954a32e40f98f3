/*
 * Keeps parallel lists of drop types and weights, where weight i belongs to type i, so the lists
 * must stay the same length. Draws from them in several ways: a weighted pick, optionally with an
 * extra Color6 entry, a copy without one type, and shuffled copies of the types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Match3 {
	[Serializable]
	public class DropSet {
		public bool containsAdditionalDrop;
		public List<DropType> dropTypes = new List<DropType>();
		public List<float> dropProbabilities = new List<float>();

		/// <summary>
		/// Roulette draw over copies of the lists, so the stored ones never change. Example with
		/// RandomSet and additionalDrop: the weights 10×5 average 10, so Color6 gets 10 and the
		/// total is 60. A roll in (50,60] then returns Color6.
		/// </summary>
		public DropType GetRandomDropType(bool additionalDrop = false) {
			List<DropType> refDropTypes = new List<DropType>();
			refDropTypes.AddRange(dropTypes);
			List<float> refDropProbabilities = new List<float>();
			refDropProbabilities.AddRange(dropProbabilities);
			if (additionalDrop) {
				additionalDrop = true;
				refDropTypes.Add(DropType.Color6);
				float sum = 0;
				foreach (float probability in refDropProbabilities) {
					sum += probability;
				}
				refDropProbabilities.Add(sum / refDropProbabilities.Count);
			}

			float totalProbability = 0;
			foreach (float probability in refDropProbabilities) {
				totalProbability += probability;
			}

			float randomValue = UnityEngine.Random.Range(0, totalProbability);
			float currentProbability = 0;
			int i = 0;
			// With DefaultSet the running sum reaches 500 at Color5, and the roll is at most 500,
			// so the zero-weight Color6 is never returned.
			foreach (DropType dropType in refDropTypes) {
				currentProbability += refDropProbabilities[i];
				i++;
				if (randomValue <= currentProbability) {
					return dropType;
				}
			}
			// With equal-length lists this is reached only when they are empty, since the last
			// running sum equals the total and the roll never exceeds it.
			return DropType.None;
		}

		public DropSet GetSubDropSet(DropType exclude) {
			DropSet subSet = new DropSet();
			// Only the first occurrence is left out; if exclude is absent, IndexOf gives -1 and
			// every entry is copied.
			int excludeIndex = dropTypes.IndexOf(exclude);
			for (int i = 0; i < dropTypes.Count; i++) {
				if (i != excludeIndex) {
					subSet.dropTypes.Add(dropTypes[i]);
					subSet.dropProbabilities.Add(dropProbabilities[i]);
				}
			}
			return subSet;
		}

		public List<DropType> GetShuffledDropTypes() {
			List<DropType> types = new List<DropType>();
			foreach (DropType type in dropTypes) {
				types.Add(type);
			}
			types.Shuffle();
			return types;
		}

		public List<DropType> GetRandomDropTypes(int count) {
			List<DropType> types = new List<DropType>();
			foreach (DropType type in dropTypes) {
				types.Add(type);
			}
			types.Shuffle();
			return types.GetRange(0, count);
		}

		public static DropSet RandomSet() {
			DropSet set = new DropSet();
			set.dropTypes.Add(DropType.Color1);
			set.dropTypes.Add(DropType.Color2);
			set.dropTypes.Add(DropType.Color3);
			set.dropTypes.Add(DropType.Color4);
			set.dropTypes.Add(DropType.Color5);

			set.dropProbabilities.Add(10);
			set.dropProbabilities.Add(10);
			set.dropProbabilities.Add(10);
			set.dropProbabilities.Add(10);
			set.dropProbabilities.Add(10);
			return set;
		}

		public static DropSet DefaultSet() {
			DropSet set = new DropSet();
			set.dropTypes.Add(DropType.Color1);
			set.dropTypes.Add(DropType.Color2);
			set.dropTypes.Add(DropType.Color3);
			set.dropTypes.Add(DropType.Color4);
			set.dropTypes.Add(DropType.Color5);
			set.dropTypes.Add(DropType.Color6);

			set.dropProbabilities.Add(100);
			set.dropProbabilities.Add(100);
			set.dropProbabilities.Add(100);
			set.dropProbabilities.Add(100);
			set.dropProbabilities.Add(100);
			set.dropProbabilities.Add(0);
			return set;
		}

	}
}
