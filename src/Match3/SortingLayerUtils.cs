using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Moves a piece's renderers to another sorting layer for a while, e.g. above its neighbours
	/// during a swap.
	/// </summary>
	public static class SortingLayerUtils {
		/// <summary>
		/// Returns each renderer's previous layer, for ApplyPreviousLayers.
		/// </summary>
		public static Dictionary<Renderer, string> ChangeAllLayerNames(Transform root, string layerName) {
			Dictionary<Renderer, string> previousLayers = new Dictionary<Renderer, string>();
			foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true)) {
				previousLayers.Add(renderer, renderer.sortingLayerName);
				renderer.sortingLayerName = layerName;
			}
			return previousLayers;
		}

		public static void ApplyPreviousLayers(Dictionary<Renderer, string> previousLayers) {
			foreach (KeyValuePair<Renderer, string> layer in previousLayers) {
				if (layer.Key != null) {
					layer.Key.sortingLayerName = layer.Value;
				}
			}
		}
	}
}
