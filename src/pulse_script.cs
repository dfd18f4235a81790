/*
 * Grows a pulse's X and Z scale at speed units per second until it reaches maxSize, then destroys
 * it. A big kick raises the size limit and the speed. Balls hit by the pulse read owner to restore
 * a kick.
 */
using UnityEngine;

public class pulse_script : MonoBehaviour
{
	public float maxSize;
	private float speed = 48f;
	private float origSize;
	private float halfSize;
	public GameObject owner;
	public bool bigKick;
	
	void Start ()
	{
		if(bigKick)
		{
			maxSize = maxSize * 1.5f;
			speed = speed * 2f;
		}
		
		origSize = transform.localScale.x;
		halfSize = (maxSize - origSize) / 4f;
	}
	
	public void Setup_BigKick ()
	{
		// Grows the size limit by 1.5 and the speed by 1.5 and tints the pulse green;
		// Setup_SmallKick shrinks both and tints it red.
		maxSize = maxSize * 1.5f;
		speed = speed * 1.5f;
		GetComponent<MeshRenderer>().material.color = Color.green;
	}
	
	public void Setup_SmallKick ()
	{
		maxSize = maxSize * 0.9f;
		speed = speed * 0.5f;
		GetComponent<MeshRenderer>().material.color = Color.red;
	}
	
	void Update ()
	{
		// Stops the growth while the game is paused.
		if(Time.timeScale == 0f){return;}	//	don't animate pulse at 0 timescale
		
		if(transform.localScale.x < maxSize)
		{
			float distanceToMove = speed * Time.deltaTime;
			transform.localScale = new Vector3(transform.localScale.x + distanceToMove, transform.localScale.y,transform.localScale.z + distanceToMove);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
