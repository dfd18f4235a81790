using UnityEngine;

public class arrow_script : MonoBehaviour {
	
	/*
	 * This script includes the behavior of the sideways-arrow powerup.
	 * It is a non-static object that grows in from nothing and turns a quarter turn every 1.5 seconds,
	 * advancing the direction stored in the 'dir' variable each time it turns.
	 * 
	 */
	
	public int type; // 0 for bottom, 1 for top.
	public float turnTimer;
	public Quaternion targetDirection = Quaternion.identity;
	public int dir;

	/// <summary>
	/// Set by others and never read in this file.
	/// </summary>
	public int effect; // used by arena_pogo player controller to determine what it should look like
	private Vector3 targetScale = new Vector3(1f,0.5f,1f);
	// Use this for initialization
	void Start () {
		// Scale starts at zero and grows toward targetScale at 15 per second, so the full size of
		// 1 is reached in about 0.07 seconds.
		transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// dir 0 to 2 map to 0, 90 and 180 degrees about y; any other value falls through to 270.
	/// </summary>
	public void Direction_Setup(int d) {
		dir = d;
		if (dir == 0) {
			transform.rotation = Quaternion.Euler(0f, 0f,0f);
		} else if (dir == 1) {
			transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		} else if (dir == 2) {
			transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		} else {
			transform.rotation = Quaternion.Euler(0f, 270f, 0f);
		}
		targetDirection = transform.rotation;
	}
	
	void OnEnable() {
		// Each enable restarts the 1.5 second wait and aims at the current rotation, so a
		// re-enabled arrow does not turn at once.
		turnTimer = 1.5f;
		targetDirection = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (turnTimer > 0f) {
			turnTimer -= Time.deltaTime;
		
			if (turnTimer <= 0f) {
				// dir wraps from 3 back to 0, matching the four quarter turns.
				dir++;
				if (dir > 3) {
					dir = 0;
				}
				turnTimer = 1.5f;
				targetDirection = Quaternion.Euler (0f, transform.rotation.eulerAngles.y + 90f, 0f);
			}
		}
		// Scale and rotation freeze while the game is paused, though the turn timer keeps counting
		// scaled time.
		if (Time.timeScale > 0f) {
			if (transform.localScale != targetScale) {
				transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, 15f*Time.deltaTime);
			}
			transform.rotation = Quaternion.Lerp (transform.rotation, targetDirection, Time.deltaTime * 10f);
		}
	}
}
