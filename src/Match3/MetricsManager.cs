/*
 * Counts power-up uses by drop type, combos and extra-move purchases during one level, and sends
 * them as analytics actions through LogManager, each with the level number. InitLevel resets the
 * counters and should run when a level starts; Awake makes the latest awoken instance the shared
 * one. Every event carries the level, remaining moves and purchases, and the summary event adds
 * the power-up and combo counts.
 */
using System.Collections.Generic;
using FluxCore;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Counts what the player does in a level and sends it with the level's analytics events.
	/// </summary>
	public class MetricsManager : MonoBehaviour {
		/// <summary>
		/// Each event kind has its own action id, passed to logAction by Send.
		/// </summary>
		private const int LevelLogsActionId = 100020;
		private const int LevelCompleteActionId = 100021;
		private const int LevelFailActionId = 100022;
		private const int LevelQuitActionId = 100023;

		public static MetricsManager Instance;

		private Dictionary<DropType, int> powerUpUses = new Dictionary<DropType, int>();
		private int comboUses;
		private int extraMoveBuyCount;

		private void Awake() {
			Instance = this;
		}

		public void InitLevel() {
			powerUpUses.Clear();
			comboUses = 0;
			extraMoveBuyCount = 0;
		}

		public void RecordPowerUpUse(DropType type) {
			int uses;
			// For a type not seen yet, TryGetValue leaves uses at 0, so its first use stores 1.
			powerUpUses.TryGetValue(type, out uses);
			powerUpUses[type] = uses + 1;
		}

		public void RecordComboUse() {
			comboUses++;
		}

		public void RecordExtraMoveBuy() {
			extraMoveBuyCount++;
		}

		public int GetExtraMoveBuyCount() {
			return extraMoveBuyCount;
		}

		/// <summary>
		/// The level and the moves, for every match-3 analytics event.
		/// </summary>
		public Dictionary<string, object> GenerateLogExtras() {
			Dictionary<string, object> extras = new Dictionary<string, object>();
			// Level and remaining moves are read at call time, so each event reports the values
			// current when it is sent.
			extras["level"] = SingletonComponent<LevelManager>.Instance.currentLevelNo;
			extras["remaining_moves"] = LimitManager.Instance.GetRemainingMoves();
			extras["extra_move_buys"] = extraMoveBuyCount;
			return extras;
		}

		/// <summary>
		/// The level's summary: the moves and each power-up and combo used.
		/// </summary>
		public void SendLevelLogs() {
			Dictionary<string, object> extras = GenerateLogExtras();
			foreach (KeyValuePair<DropType, int> use in powerUpUses) {
				// The enum's name forms the key, so bomb uses appear as powerup_Bomb.
				extras["powerup_" + use.Key] = use.Value;
			}
			extras["combos"] = comboUses;
			Send(LevelLogsActionId, extras);
		}

		public void SendLevelCompleteLogs() {
			Send(LevelCompleteActionId, GenerateLogExtras());
		}

		public void SendLevelFailLogs() {
			Send(LevelFailActionId, GenerateLogExtras());
		}

		public void SendLevelQuitLogs() {
			Send(LevelQuitActionId, GenerateLogExtras());
		}

		private void Send(int actionId, Dictionary<string, object> extras) {
			LogManager.Instance.logAction(actionId, SingletonComponent<LevelManager>.Instance.currentLevelNo, extras);
		}
	}
}
