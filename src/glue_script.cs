/*
 * Pulses the object's X and Z scale back and forth between minSize and maxSize while the game is
 * not paused. A big kick multiplies both limits by 1.5 and doubles the step. Each time the object
 * is enabled it plays a random start sound.
 */
using UnityEngine;

public class glue_script : MonoBehaviour
{
	public float maxSize;
	public float minSize;
	private float speed = 0.010f;
	private float origSize;
	private float halfSize;
	private bool mode;
	public GameObject owner;
	public bool bigKick;
	public AudioClip[] startSnds;
	
	void Start ()
	{
		if(bigKick)
		{
			maxSize = maxSize * 1.5f;
			minSize = minSize * 1.5f;
			speed = 0.020f;
		}
		GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;
	}
	
	void OnEnable ()
	{
		GetComponent<AudioSource>().clip = startSnds[ Random.Range(0,startSnds.Length) ];
		GetComponent<AudioSource>().Play();
	}
	
	void OnDisable ()
	{
	}
	
	void Update ()
	{
		// mode false means growing and true means shrinking; it flips when the scale reaches a
		// limit.
		if(!mode)
		{
			if(transform.localScale.x < maxSize)
			{
				if(Time.timeScale > 0f)
				{
					// The step is a fixed amount per frame, not per second, so the pulse rate
					// follows the frame rate.
					transform.localScale = new Vector3(transform.localScale.x + speed, transform.localScale.y,transform.localScale.z + speed);
				}
			}
			else
			{
				mode = true;
			}
		}
		else
		{
			if(transform.localScale.x > minSize)
			{
				if(Time.timeScale > 0f)
				{
					transform.localScale = new Vector3(transform.localScale.x - speed, transform.localScale.y,transform.localScale.z - speed);
				}
			}
			else
			{
				mode = false;
			}
		}
	}
}
