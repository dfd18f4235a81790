/*
 * A timed pickup that rises out of the ground, pulses in scale as its timer runs down, and
 * destroys itself with an explosion. Start sinks it 2.5 units below where it was placed. Update
 * counts lifeTimer down, speeds up the pulsing near the end, and raises the pickup back into
 * place. The public Explode and SpawnScore methods use a player index to choose a colour from
 * options_manager.playerColors.
 */
using UnityEngine;

public class mush_object : MonoBehaviour
{
	public bool isGold;
	public bool isSilver;
	bool anim_state;
	Vector3 orig_pos;
	public float lifeTimer = 8;
	public int score = 1;
	public GameObject prefab_explosion_nitro;
	public GameObject prefab_explosion_norm;
	public GameObject prefab_score_pop;

	//bob vals
	bool bob_state;
	Vector3 bob_stage2 = new Vector3 (1, 1.5f, 1);
	Vector3 bob_stage3 = new Vector3 (1, 2, 1);
	public AudioClip spawnSndGold;
	// Use this for initialization
	void Start ()
	{
		// The base volume of 0.2 is scaled by both the effects volume and the master volume.
		GetComponent<AudioSource> ().volume = 0.2f * options_manager.sfxVolume * options_manager.masterVolume;

		orig_pos = transform.localPosition;
		transform.localPosition = transform.localPosition + new Vector3 (0, -2.5f, 0);

		if (isGold)
		{
			GetComponent<AudioSource> ().clip = spawnSndGold;
			GetComponent<AudioSource> ().Play ();
		}
		
	}

	// Update is called once per frame
	void Update ()
	{
		lifeTimer -= Time.deltaTime;

		if (lifeTimer <= 0)
		{
			// When the timer runs out, the pickup explodes with the nitro effect and player 0. The
			// rest of this Update still runs, because Unity destroys the object only at the end of
			// the frame.
			Explode (true, 0);
		}
		// Between 4.5 and 2.5 seconds left, the y scale swings between 1 and 1.5 at 20 units per
		// second. Below 2.5 seconds it swings between 1 and 2 at 30 units per second. bob_state
		// flips when MoveTowards lands exactly on the target.
		if (lifeTimer < 4.5f)
		{
			if (lifeTimer < 2.5f)
			{
				//rapidBob
				if (!bob_state)
				{
					transform.localScale = Vector3.MoveTowards (transform.localScale, bob_stage3, 30 * Time.deltaTime);
					if (transform.localScale == bob_stage3)
					{
						bob_state = true;
					}
				}
				else
				{
					transform.localScale = Vector3.MoveTowards (transform.localScale, Vector3.one, 30 * Time.deltaTime);
					if (transform.localScale == Vector3.one)
					{
						bob_state = false;
					}
				}
			}
			else
			{
				//slowBob
				if (!bob_state)
				{
					transform.localScale = Vector3.MoveTowards (transform.localScale, bob_stage2, 20 * Time.deltaTime);
					if (transform.localScale == bob_stage2)
					{
						bob_state = true;
					}
				}
				else
				{
					transform.localScale = Vector3.MoveTowards (transform.localScale, Vector3.one, 20 * Time.deltaTime);
					if (transform.localScale == Vector3.one)
					{
						bob_state = false;
					}
				}
			}
		}




		// anim_state starts false, so the rise runs once. Moving 2.5 units at 4 units per second
		// takes 0.625 seconds, and then anim_state becomes true.
		if (!anim_state)
		{
			if (transform.localPosition != orig_pos)
			{
				transform.localPosition = Vector3.MoveTowards (transform.localPosition, orig_pos, 4 * Time.deltaTime);
			}
			else
			{
				anim_state = true;
			}
		}
	}

	public void Explode (bool nitro, int player)
	{
		// Only the normal explosion tints its gib particles in the player's colour.
		if (!nitro)
		{
			GameObject temp = (GameObject)Instantiate (prefab_explosion_norm, transform.position, transform.rotation);
			temp.GetComponent<explosion_script> ().gibs.GetComponent<ParticleSystem> ().startColor = options_manager.playerColors[player];
		}
		else
		{
			Instantiate (prefab_explosion_nitro, transform.position, transform.rotation);
		}
		Destroy (gameObject);
	}

	public void SpawnScore (int player, int score)
	{
		// Negative scores are shown without the sign, so -3 pops up as "3" in the player's colour.
		score = Mathf.Abs (score);
		GameObject temp = (GameObject)Instantiate (prefab_score_pop, transform.position, Quaternion.identity);
		temp.GetComponent<score_pop> ().Set_Text (score.ToString (), options_manager.playerColors[player]);
	}
}
