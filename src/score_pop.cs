/*
 * A floating score label: Set_Text fills it with a score string and color and copies the text into
 * the outline mesh. Awake tilts it to the camera's pitch and fixes its two target points from the
 * start position. It first drifts and grows toward scale .75, then rises and shrinks, and it
 * destroys itself after four seconds.
 */
using UnityEngine;

public class score_pop : MonoBehaviour {
	
	
	//the text to pop off
	public TextMesh outline;
	public TextMesh text;
	bool anim_mode;
	//orig position;
	Vector3 orig_pos;
	
	//stage one
	float lifeTimer = 4f; //the lifetime of object
	Vector3 target_stage1;
	Vector3 scale_stage1 = new Vector3(.75f, .75f, 1);
	Vector3 offset_stage1 = new Vector3(0, 2.5f, 2);
	
	//stage two - pop up animation
	Vector3 target_stage2;
	Vector3 offset_stage2 = new Vector3(0, 30, 0);
	Vector3 scale_stage2 = new Vector3(.5f, .5f, 1);
	
	
	// Use this for initialization
	void Start () {
		outline.text = text.text;
	}
	
	void Awake() {
		// Only the camera's x rotation is copied, so the text tilts with the camera's pitch.
		transform.localRotation = Quaternion.Euler(Camera.main.transform.rotation.eulerAngles.x, 0, 0);
		transform.localScale = new Vector3(.5f, .5f, 1);
		
		orig_pos = transform.position;
		target_stage1 = orig_pos + offset_stage1;
		target_stage2 = orig_pos + offset_stage2;
	}
	
	public void Set_Text(string score, Color clr) {
		text.text = score;
		text.color = new Color (clr.r, clr.g, clr.b, .75f);
		outline.text = text.text;
		
		// Only black text gets a white outline; other colors leave the outline color unchanged.
		if (clr == Color.black) {
			outline.color = Color.white;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (lifeTimer > 0) {
			lifeTimer -= Time.deltaTime;
			if (lifeTimer <= 0) {
				Destroy(gameObject);
			}
		}
		
		if (!anim_mode) {
			
			// Growing from .5 at .3 per second reaches .75 in about .83 seconds, which ends stage
			// one.
			if (transform.localScale.x < .75f) {
				transform.localScale = Vector3.MoveTowards(transform.localScale, scale_stage1, .3f * Time.deltaTime);
				transform.position = Vector3.MoveTowards(transform.position, target_stage1, 1f * Time.deltaTime);
			}
			else {
				anim_mode = true;
			}
		}
		else {
			transform.localScale = Vector3.MoveTowards(transform.localScale, scale_stage2, 1f * Time.deltaTime);
			// At 15 units per second, the 30 unit rise takes two seconds, so it ends before the
			// four second lifetime runs out.
			transform.position = Vector3.MoveTowards(transform.position, target_stage2, 15f * Time.deltaTime);
		}
	}
}
