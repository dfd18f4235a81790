using UnityEngine;

public class penguin_col : MonoBehaviour {

	public CapsuleCollider col;
	public GameObject sourcePlayer;

	/// <summary>
	/// The penguin's knock force is less than half the fist's 2000, so crates it hits move at most
	/// 800 per axis.
	/// </summary>
	float AttackForce = 800f;

	/// <summary>
	/// This uses solid collisions rather than triggers. Players take 2 damage on contact, and
	/// crates are pushed directly away from the penguin.
	/// </summary>
	void OnCollisionEnter(Collision coll){

		GameObject other = coll.gameObject;
		Rigidbody rigidbodyComponent = other.GetComponent<Rigidbody>();

		//if colliding on player
		if(other.tag == "Player" && other.name != "penguin" && other != sourcePlayer){

			//damage other player
			other.GetComponent<arena_crate_controller>().DamagePlayer(2, transform.position, true);

		}

		//if hit crate_basic
		else if(other.name == "crate_basic(Clone)"){

			//if not in another state
			if(!other.GetComponent<crate_behaviour>().spun && !other.GetComponent<crate_behaviour>().armed && !other.GetComponent<crate_behaviour>().thrown){

				//freeze crate's rotation
                rigidbodyComponent.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

				//make box get Spun off
				float xTemp = Mathf.Clamp((transform.position.x - other.transform.position.x),-1,1);
				// The direction comes from the penguin's own position. A crate 0.5 units toward +x
				// gets an x force of +400.
				float zTemp = Mathf.Clamp((transform.position.z - other.transform.position.z),-1,1);

				//set gameObject's spin direction
				other.GetComponent<crate_behaviour>().JustSpun(new Vector3(-(xTemp) * AttackForce,0,-(zTemp) * AttackForce));
			}
		}

		//if hit crate_TNT
		else if(other.name == "crate_TNT(Clone)"){

			//if not in another state
			if(!other.GetComponent<crate_TNT_script>().spun && !other.GetComponent<crate_TNT_script>().armed && !other.GetComponent<crate_TNT_script>().thrown){

				//freeze crate's rotation
                rigidbodyComponent.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

				//make box get Spun off
				float xTemp = Mathf.Clamp((transform.position.x - other.transform.position.x),-1,1);
				float zTemp = Mathf.Clamp((transform.position.z - other.transform.position.z),-1,1);

				//set gameObject's spin direction
				other.GetComponent<crate_TNT_script>().JustSpun(new Vector3(-(xTemp) * AttackForce,0,-(zTemp) * AttackForce));
			}
		}

		//if hit powerup
		else if(other.name == "crate_powerup(Clone)"){

			//if not in another state
			if(!other.GetComponent<crate_powerup>().spun && !other.GetComponent<crate_powerup>().armed && !other.GetComponent<crate_powerup>().thrown){

				//freeze crate's rotation
                rigidbodyComponent.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

				//make box get Spun off
				float xTemp = Mathf.Clamp((transform.position.x - other.transform.position.x),-1,1);
				float zTemp = Mathf.Clamp((transform.position.z - other.transform.position.z),-1,1);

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

	/// <summary>
	/// Every physics step of continued contact deals another 2 damage, on top of the entry hit.
	/// </summary>
	void OnCollisionStay(Collision coll){

		GameObject other = coll.gameObject;
		
		//if colliding on player
		if(other.tag == "Player" && other.name != "penguin" && other != sourcePlayer){

			//damage other player
			other.GetComponent<arena_crate_controller>().DamagePlayer(2, transform.position, true);

		}
	}

}
