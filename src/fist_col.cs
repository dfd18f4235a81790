using UnityEngine;

public class fist_col : MonoBehaviour {

	public CapsuleCollider col;
	public GameObject sourcePlayer;

	public Transform playerTransform;

    /// <summary>
    /// This base force is scaled by the clamped offset, so a spun crate gets at most 2000 per axis.
    /// </summary>
    private float AttackForce = 2000f;

	void OnTriggerEnter(Collider coll){

		GameObject other = coll.gameObject;
		// Fetched before the target is known. It is only used in the crate branches, which assume
		// the crate has a Rigidbody.
		Rigidbody rigidbodyComponent = other.GetComponent<Rigidbody>();

		//if colliding on player
		if(other.tag == "Player" && other.name != "penguin" && other != sourcePlayer){

			//damage other player
			other.GetComponent<arena_crate_controller>().DamagePlayer(1, transform.position, true);

		}
		else if(other.name == "penguin" && other.GetComponent<penguin_script>() && other.GetComponent<penguin_script>().wokenUp == false){

			//waken penguin from nap
			other.GetComponent<penguin_script>().WakeUp();

		}

		//if hit crate_basic
		else if(other.name == "crate_basic(Clone)"){

			//if not in another state
			if(!other.GetComponent<crate_behaviour>().spun && !other.GetComponent<crate_behaviour>().armed && !other.GetComponent<crate_behaviour>().thrown){
                
                // Freezing Y position and all rotation keeps the spun crate sliding flat instead
                // of tumbling.
                rigidbodyComponent.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

                //make box get Spun off
                float xTemp = Mathf.Clamp((playerTransform.position.x - other.transform.position.x),-1,1);
				// The offset from the punching player, clamped to -1..1 per axis and negated,
				// sends the crate away. A crate 3 units toward +x gets an x force of +2000, and
				// one 0.5 units away gets +1000.
				float zTemp = Mathf.Clamp((playerTransform.position.z - other.transform.position.z),-1,1);

				//set gameObject's spin direction
				other.GetComponent<crate_behaviour>().JustSpun(new Vector3(-(xTemp) * AttackForce,0,-(zTemp) * AttackForce));
			}

		}
		//if hit crate_TNT
		else if(other.name == "crate_TNT(Clone)"){

			//if not in another state
			if(!other.GetComponent<crate_TNT_script>().spun && !other.GetComponent<crate_TNT_script>().armed && !other.GetComponent<crate_TNT_script>().thrown){
                // Same launch rule as the basic crate. Crates already spun, armed or thrown are
                // ignored so one punch cannot restart their motion.
                rigidbodyComponent.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

                //make box get Spun off
                float xTemp = Mathf.Clamp((playerTransform.position.x - other.transform.position.x), -1, 1);
				float zTemp = Mathf.Clamp((playerTransform.position.z - other.transform.position.z), -1, 1);

				//set gameObject's spin direction
				other.GetComponent<crate_TNT_script>().JustSpun(new Vector3(-(xTemp) * AttackForce,0,-(zTemp) * AttackForce));
			}

		}
		//if hit powerup
		else if(other.name == "crate_powerup(Clone)"){

			//if not in another state
			if(!other.GetComponent<crate_powerup>().spun && !other.GetComponent<crate_powerup>().armed && !other.GetComponent<crate_powerup>().thrown){
                // Powerup crates take an extra null argument to JustSpun, unlike the other crate
                // types.
                rigidbodyComponent.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

                //make box get Spun off
                float xTemp = Mathf.Clamp((playerTransform.position.x - other.transform.position.x), -1, 1);
				float zTemp = Mathf.Clamp((playerTransform.position.z - other.transform.position.z), -1, 1);

				//set gameObject's spin direction
				other.GetComponent<crate_powerup>().JustSpun(new Vector3(-(xTemp) * AttackForce,0,-(zTemp) * AttackForce), null);
			}

		}

		//if hit nitro
		else if(other.name == "crate_nitro(Clone)"){

			//pop nitro
			other.GetComponent<crate_nitro_script>().Explode(other.transform.position);
		}


	}

	//continous collisions (improved)
	void OnTriggerStay(Collider coll){

		// This runs on every physics step while the fist overlaps a player, on top of the 1 damage
		// from the entry hit. It deals 4 per step with the glove powerup and 1 otherwise.
		GameObject other = coll.gameObject;
		
		//if colliding on player
		if(other.tag == "Player" && other.name != "penguin" && other != sourcePlayer){

			//if big fist
			if(transform.parent.gameObject.GetComponent<arena_crate_controller>().powerup_type == "powerup_glove(Clone)"){
				//damage other player
				other.GetComponent<arena_crate_controller>().DamagePlayer(4, transform.position, true);

			}
			//if normal fist
			else{
				//damage other player
				other.GetComponent<arena_crate_controller>().DamagePlayer(1, transform.position, true);
			}
		}
	}

}
