using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Counts the board animations still running. Hints, jam, the bonus phase and the end popups
	/// wait until the count is back to zero.
	/// </summary>
	public class AnimationTracker : MonoBehaviour {
		public static AnimationTracker Instance;

		/// <summary>
		/// Key to the object that plays the animation (null when none was given).
		/// </summary>
		public Dictionary<string, GameObject> registeredAnimations = new Dictionary<string, GameObject>();

		private int serial;
		private int maxCount;

		private void Awake() {
			Instance = this;
		}

		/// <summary>
		/// Returns the key to unregister with; every call gets a new key.
		/// </summary>
		public string RegisterAnimation(string name) {
			return RegisterAnimation(null, name);
		}

		public string RegisterAnimation(GameObject owner, string name) {
			serial++;
			string key = name + " #" + serial;
			registeredAnimations.Add(key, owner);
			maxCount = Mathf.Max(maxCount, registeredAnimations.Count);
			return key;
		}

		public void UnregisterAnimation(string key) {
			registeredAnimations.Remove(key);
		}

		public int GetRegisteredAnimaitonCount() {
			return registeredAnimations.Count;
		}

		/// <summary>
		/// The most animations that ran at once, for the debug panel.
		/// </summary>
		public int GetMaxCount() {
			return maxCount;
		}

		public void Clear() {
			registeredAnimations.Clear();
		}
	}
}
