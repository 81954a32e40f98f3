using com.calnero.sounds;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// A sound effect of the board, played by its id.
	/// </summary>
	public class Match3SoundComponent : MonoBehaviour {
		public string soundId;

		public void PlayAudio() {
			SoundManager.Instance.PlaySound(soundId);
		}
	}
}
