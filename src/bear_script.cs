/*
 * Moves a bear that rides pinned under its parent until dismounted, then slides from knockback and
 * may sink away. TakeDamage forwards hits to the parent's arena_polar_controller while mounted and
 * otherwise sets a knockback that Update decays. Losing ground below, or standing on "trigger2",
 * starts a 1.5 second sink that ends in Destroy.
 */
using UnityEngine;

public class bear_script : MonoBehaviour {

    public bool dying;
    public float death_timer;
    public AudioSource audio;
    public AudioClip fall_into_water;
    public float moveSpeed;
    public bool dismounted;
    public Transform center;
    public bool blocked;
    public Vector3 moveDirection = Vector3.zero;


	// Use this for initialization
	void Start () {
        audio.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.25f;
	}
	
	// Update is called once per frame
	void Update () {

        if (dying == true)
        {
            transform.localPosition += -Vector3.up * 15 * Time.deltaTime;

            if (death_timer > 0)
            {
                death_timer -= Time.deltaTime;

                if (death_timer <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
        if (moveSpeed > 0 && Time.timeScale != 0)
        {
            // Speed shrinks by 5% per frame rather than per second, so a knockback of 40 falls to
            // about 20 after 14 frames.
            moveSpeed = moveSpeed * 0.95f;
            Vector3 moveDist = moveDirection * moveSpeed;
            moveDist = moveDist * Time.deltaTime;
            transform.position += moveDist;
        }
        if (transform.parent && !dismounted)
        {
            transform.localPosition = new Vector3(0f, -0.21f, -0.7f);
        }
        if(dismounted && !dying)
        {
            // The ray is cast straight down from 2 units above the bear. No hit at all means the
            // bear has left the ground, and a hit on a collider tagged "trigger2" counts the same;
            // both start the sink.
            if (!Physics.Raycast(transform.position + (Vector3.up * 2f), -Vector3.up))
            {
                dying = true;
                death_timer = 1.5f;
            }
            else
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position + (Vector3.up * 2f), -Vector3.up, out hit))
                {
                    if (hit.collider.tag == "trigger2")
                    {
                        dying = true;
                        death_timer = 1.5f;
                    }
                }
            }
        }

    }
    public void StartFalling()
    {
        dying = true;
        death_timer = 1.5f;
    }
    public void TakeDamage(float damage, Transform source)
    {
        if (dismounted)
        {
            // Knockback only replaces a weaker one: it needs the current speed below both the
            // damage and 40. Speed becomes four times the damage, capped at 40, so damage 5 gives
            // 20 and damage 15 gives 40.
            if(moveSpeed < damage && moveSpeed < 40)
            {
                moveDirection = source.forward;
                moveSpeed = Mathf.Clamp(damage * 4f, 0, 40);
            }
        }
        else
        {
            transform.parent.gameObject.GetComponent<arena_polar_controller>().DamagePlayer(damage, source, true);
        }
    }
    public void ResetSpeed()
    {
        moveSpeed = 0;
        moveDirection = Vector3.zero;
    }
    void OnCollisionEnter(Collision collision)
    {
        if(dismounted && collision.gameObject.tag == "Walls")
        {
            ResetSpeed();
            collision.gameObject.SetActive(false);
        }
    }
}
