/*
 * Animates a boss-arena floor tile that can rise or sink, flip and briefly hurt the player. Start
 * enables this only when an object named game_manager_boss exists. In that case it gives the tile
 * its own material copy and records the tile's colour and height. StartImpact moves the tile to
 * target_y after a delay, and at other times the tile drifts back to orig_y at 3 units per second.
 * StartFlip tints the tile, plays a sound and sets hurts for 0.7 seconds while the tile tilts and
 * returns flat. Reset restores all of this state and cancels pending calls.
 */
using UnityEngine;

public class floor_script : MonoBehaviour {
	public bool hurts;
	private bool isBoss;
	/// <summary>
	/// These defaults are replaced in boss mode by the material's own colour in Start.
	/// </summary>
	Color color_orig = new Color(1f, 0.4549f, 0.2275f, 1f);
	Color color_target = new Color(1f, 0.5098f, 0f, 1f);
	Material mat;
	public bool flip_started;
	bool flip_mode;
	public bool hurt_started;
	public float hurt_timer;
	public AudioClip flip_snd;
	public float target_y;
	float orig_y;
	public bool moveMode;
	float moveSpeed = 3;
	public AudioSource aud;
	public MeshRenderer rend;
	void Start () {
		if(GetComponent<AudioSource>()) {
			aud = GetComponent<AudioSource>();
			aud.volume = 0.25f * options_manager.sfxVolume * options_manager.masterVolume;
		}
		GameObject bossObj = GameObject.Find("game_manager_boss");
		if(bossObj) {
			rend = GetComponent<MeshRenderer>();
			isBoss = true;
			mat = new Material(rend.material);
			color_orig = mat.color;
			rend.material = mat;
			orig_y = transform.localPosition.y;
		}
	}
	
	public void Reset () {
		mat.color = color_orig;
		rend.material = mat;
		transform.rotation = Quaternion.identity;
		flip_mode = false;
		flip_started = false;
		hurt_timer = 0;
		hurt_started = false;
		hurts = false;
		transform.localPosition = new Vector3(transform.localPosition.x, orig_y, transform.localPosition.z);
		CancelInvoke("Impacted");
		CancelInvoke("StartFlip");
	}
	
	void OnEnable() {
	}
	
	public void StartImpact(float y, float time) {
		target_y = y;
		Invoke("Impacted", time);
	}
	
	void Impacted() {
		moveMode = true;
	}
	
	public void StartFlip() {
		// An inactive tile ignores the flip; Reset can also cancel pending calls of this method
		// made by name.
		if(gameObject.activeSelf) {
		transform.rotation = Quaternion.identity;
		flip_mode = false;
		flip_started = true;
		hurt_started = true;
		hurts = true;
		hurt_timer = 0.7f;
		rend.material.color = color_target;
		aud.clip = flip_snd;
		aud.Play();
		}
	}
	
	void Update () {
		if(isBoss) {
			if(Time.timeScale > 0) {
				if(hurt_started) {
					if(hurt_timer > 0) {
						hurt_timer -= Time.deltaTime;
						// The colour moves 4% of the remaining gap toward the original each frame,
						// so the fade speed follows the frame rate.
						rend.material.color = Color.Lerp(rend.material.color, color_orig, 0.04f);
					} else {
						rend.material.color = color_orig;
						hurts = false;
						hurt_started = false;
					}
				}
				
				if(moveMode) {
					transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, target_y, transform.localPosition.z), moveSpeed * Time.deltaTime);
					// MoveTowards lands exactly on its target, so exact equality ends the move.
					if(transform.localPosition.y == target_y) {moveMode = false;}
				} else {
					if(transform.localPosition.y != orig_y) {
						transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, orig_y, transform.localPosition.z), moveSpeed * Time.deltaTime);
					}
				}
				
				if(flip_started) {
					if(flip_mode == false) { //go back
						// The tile tips back toward 30° at 300° per second, taking about 0.1 s,
						// then snaps to -30°.
						if(transform.rotation.eulerAngles.x < 30) {
							transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(30, 0, 0), 300 * Time.deltaTime);
						} else {
							transform.rotation = Quaternion.Euler(-30,0,0);
							flip_mode = true;
						}
					} else {
						// After the snap, eulerAngles.x reads near 330, inside (180, 360), so the
						// tile rotates forward until it reaches 0.
						if(transform.rotation.eulerAngles.x < 0 || (transform.rotation.eulerAngles.x < 360 && transform.rotation.eulerAngles.x > 180)) {
							transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, 0), 300 * Time.deltaTime);
						} else {
							transform.rotation = Quaternion.identity;
							flip_mode = false;
							flip_started = false;
						}
					}
				}
			}
		}
	}
	
	void HitCheck(GameObject col) {
		if(hurts) {
			// While hurts is set, the hit object takes 2 damage from the tile's position; it must
			// carry arena_crate_controller.
			col.gameObject.GetComponent<arena_crate_controller>().DamagePlayer(2, transform.position, false);
		}
	}
	
	public void KillFloor() {
		KillIt();
	}
	
	void KillIt() {
		gameObject.SetActive(false);
	}
}
