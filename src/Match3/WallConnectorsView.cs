/*
 * Keeps one connector object per board position, keyed by position hash, creating it on the first
 * update and refreshing it on later ones. A new connector is spawned under connectorRoot at the
 * square's global position moved half a unit on x and y, and it gets its position before its first
 * SetConnector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	public class WallConnectorsView : MonoBehaviour {
		public GameObject connectorPrefab;
		public Transform connectorRoot;

		Dictionary<int, WallConnectorView> connectors = new Dictionary<int, WallConnectorView>();

		public void UpdateConnectorsAt(SquarePosition position) {
			if (connectors.ContainsKey(position.hash)) {
				var connector = connectors[position.hash];
				connector.SetConnector();
			} else {
				var globalPos = BoardManager.Instance.SquarePositionToRealGlobalPosition(position);
				var cellCenter = new Vector3(globalPos.x + 0.5f, globalPos.y + 0.5f);
				var go = Instantiate(connectorPrefab, cellCenter, Quaternion.identity, connectorRoot);
				var connector = go.GetComponent<WallConnectorView>();
				connector.SetPos(position);
				connector.SetConnector();
				connectors.Add(position.hash, connector);
			}
		}

		public void ClearConnectors() {
			foreach (var connector in connectors.Values) {
				Destroy(connector.gameObject);
			}
			// Emptying the map after destroying the objects makes the next update create fresh
			// connectors.
			connectors.Clear();
		}
	}
}
