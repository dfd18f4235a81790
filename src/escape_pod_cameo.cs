using UnityEngine;

public class escape_pod_cameo : MonoBehaviour {

	private float spawn_x;
	public float speed;
	public float timer;

	void Start(){

		spawn_x = this.transform.position.x;
		// The integer overload gives a whole-second delay from 60 to 299 before the pod appears.
		timer = Random.Range(60,300);

		//escape pod hide
		gameObject.GetComponent<Renderer>().enabled = false;
	}

	void Update(){
		//if timer 'ding!' it pops up
		if(timer > 0){
			timer -= Time.deltaTime;

			if(timer <= 0){
				gameObject.GetComponent<Renderer>().enabled = true;
			}
		}
		//if already up, keep going
		else if(transform.position.x < spawn_x + 200){
			// The pod travels until it is 200 units past its spawn x. It then snaps back, hides
			// and waits for a new random delay.
			transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
		}
		else{		
			transform.position = new Vector3(spawn_x, transform.position.y, transform.position.z);

			timer = Random.Range(60,300);

			//escape pod hide
			gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

}
