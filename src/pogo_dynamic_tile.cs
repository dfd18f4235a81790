using UnityEngine;

public class pogo_dynamic_tile : MonoBehaviour {
	// This script checks its state periodically and calls the manager when it should transition to a different state.
	public round_manager_pogo pogoManager;
	public round_manager_safe safeManager;
	private int type; // states are 0 - empty, 1 - stable, 2 - indicator, 3 - warning, 4 - collapse, 5 - dead, 0 - returning to empty (eventually)
	private int row;
	private int col;

	public void Reset() {
		// Only clears pending TriggerTile calls; row, col and type are left unchanged.
		CancelInvoke ("TriggerTile");
	}

	public void StartTimer(int typ, int r, int c) { // used to tell a tile to begin its timers once it is spawned. So that the tile doesn't instantly trigger after being displayed, but instead after a little bit of time has passed.
		row = r;
		col = c;
		type = typ;
		// Type 2 triggers every second starting after 1 second; type 3 triggers once after 2
		// seconds; other types start no timer.
		if (type == 2) {
			InvokeRepeating ("TriggerTile", 1f, 1f);
		} else if (type == 3) {
			Invoke("TriggerTile", 2f);
		}
	}

	void TriggerTile () {
		// The pogo manager is preferred; safeManager is used only when pogoManager is unset.
		if (pogoManager) {
			pogoManager.Trigger_Tile (row, col);
		} else {
			safeManager.Trigger_Tile (row, col);
		}
	}

	// Use this for initialization
	void Start () {
		if (GetComponent<AudioSource> ()) {
			// Volume is the sfx and master settings multiplied, scaled down to 30 percent.
			GetComponent<AudioSource> ().volume = options_manager.sfxVolume * options_manager.masterVolume * 0.3f;
		}
	}
}
