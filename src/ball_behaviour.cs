/*
 * Drives a ball that is launched into the arena, lands, bounces around and scores into goals, with
 * its effect chosen by the integer type. Start gives it a random heading and a launch push, and
 * UpdateColor tints it by type. Collisions play sounds, and once the ball has landed they push it
 * away. Pulse hits can change the type: 9 splits into two plain balls, and 11 becomes a random
 * type. Goal triggers call the goal scripts and then fade the ball out. A trigger3 magnet holds
 * the ball until Magnet_Fire releases it, and FixedUpdate keeps its speed between minSpeed and
 * maxSpeed while it is not held.
 */
using UnityEngine;
using System.Collections.Generic;

public class ball_behaviour : MonoBehaviour
{
	//properties
	public float maxSpeed = 48f;
	public float minSpeed = 20f;
	
	public AudioClip landSnd;
	public bool landed;
	public AudioClip[] bounceSnds;
	public AudioClip bounceBallSnd;
	public AudioClip bounceElecSnd;
	public AudioClip pulseHitSnd;
	public AudioClip[] bounceMetalSnds;
	public AudioClip greenBallSnd;
	public AudioClip rainbowBallSnd;
	public AudioClip magnetizedSnd;
	
	public Texture rainbowTex;
	
	public UnityEngine.Gradient normGradient;
	public UnityEngine.Gradient rainbowGradient;
	
	/// <summary>
	/// Selects colour, damage and power-up behaviour; 0 is the plain ball left after a colour ball
	/// splits.
	/// </summary>
	public int type;
	/// <summary>
	/// While set, the bounce pushes and pulse hits are skipped; Update clears it once
	/// ignoreColtimer is no longer positive.
	/// </summary>
	private bool ignoreCol;
	private float ignoreColtimer;
	private bool magnetized;
	/// <summary>
	/// Set by BallDisposer; makes Update fade the ball out and destroy it.
	/// </summary>
	private bool disposed;
	
	private MeshRenderer mesh;
	private TrailRenderer trail;
	private Color origColor;
	private Rigidbody body;
	private AudioSource aud;
	
	void Start ()
	{
		mesh = GetComponent<MeshRenderer>();
		trail = GetComponent<TrailRenderer>();
		body = GetComponent<Rigidbody>();
		aud = GetComponent<AudioSource>();
		
		// Keeps the current yaw but adds up to 15 degrees either way, so balls from one spawner
		// spread out.
		transform.rotation =  Quaternion.Euler(0f, transform.rotation.eulerAngles.y + Random.Range(-15f,15f), 0f);
		// In local space this pushes the ball down by 500 and forward by 1800, launching it along
		// its new heading.
		body.AddRelativeForce( new Vector3(0f,-500f,1800f) );
		body.AddRelativeTorque( new Vector3(30f,0f,0f) );
		
		UpdateColor();
		
		aud.volume = options_manager.masterVolume * options_manager.sfxVolume * 0.25f;
	}
	
	void UpdateColor ()
	{
		// Works on copies, so changing one ball's colour does not recolour other balls that share
		// the material.
		Material meshMat = new Material(mesh.material);
		Material trailMat = new Material(trail.material);
		
		// Every type except the rainbow resets the trail gradient and clears the texture; this
		// matters when a rainbow ball turns into another type.
		if(type != 11)
		{
			trail.colorGradient = normGradient;
			meshMat.mainTexture = null;
		}
		
		if(type == 1)		//	oxide
		{
			meshMat.color = Color.red;
			trailMat.SetColor("_TintColor",Color.red);
		}
		else if(type == 2)	//	health
		{
			meshMat.color = Color.green;
			trailMat.SetColor("_TintColor",Color.green);
		}
		else if(type == 3)	//	shield
		{
			meshMat.color = Color.magenta;
			trailMat.SetColor("_TintColor",Color.magenta);
		}
		else if(type == 4)	//	magnet
		{
			meshMat.color = Color.yellow;
			trailMat.SetColor("_TintColor",Color.yellow);
		}
		else if(type == 5)	//	big kick
		{
			meshMat.color = Color.yellow;
			trailMat.SetColor("_TintColor",Color.yellow);
		}
		else if(type == 6)	//	small kick
		{
			meshMat.color = Color.yellow;
			trailMat.SetColor("_TintColor",Color.yellow);
		}
		else if(type == 7)	//	disc kick
		{
			meshMat.color = Color.blue;
			trailMat.SetColor("_TintColor",Color.blue);
		}
		else if(type == 8)	//	multi kick
		{
			meshMat.color = new Color(1f, 0.41568627450980394117647058823529f, 0f);
			trailMat.SetColor("_TintColor",new Color(255f, 0.41568627450980394117647058823529f, 0f));
		}
		else if(type == 9)	//	color ball
		{
			// Saves the colour from before the cyan tint so the split below can restore it.
			origColor = meshMat.color;
			meshMat.color = Color.cyan;
			trailMat.SetColor("_TintColor",Color.cyan);
		}
		else if(type == 10)	//	neo oxide
		{
			meshMat.color = new Color(1f, 0f, 0.43137254901960784313725490196078f);
			trailMat.SetColor("_TintColor",new Color(1f, 0f, 0.43137254901960784313725490196078f));
		}
		else if(type == 11)	//	rainbow ball
		{
			meshMat.mainTexture = rainbowTex;
			trail.colorGradient = rainbowGradient;
		}
		
		mesh.material = meshMat;
		trail.material = trailMat;
	}
	
	void Update ()
	{
		if(ignoreCol)
		{
			if(ignoreColtimer > 0f)
			{
				ignoreColtimer -= Time.deltaTime;
			}
			else
			{
				ignoreCol = false;
			}
		}
		
		if(disposed)
		{
			// Alpha drops 8 per second, so an opaque ball fades out in about 0.125 s before it is
			// destroyed.
			mesh.material.color = new Color(mesh.material.color.r, mesh.material.color.g, mesh.material.color.b, mesh.material.color.a - (Time.deltaTime * 8f) );
			Color trailCol = trail.material.GetColor("_TintColor");
			trail.material.SetColor("_TintColor", new Color(trailCol.r, trailCol.g, trailCol.b, trailCol.a - (Time.deltaTime * 8f) ) );
			if(mesh.material.color.a <= 0f)
			{
				Destroy(gameObject);
			}
		}
	}
	
	void OnCollisionEnter (Collision col)
	{
		// A solid landing on the floor. The trigger version in OnTriggerEnter also lifts the ball
		// and makes its collider solid.
		if(col.gameObject.tag == "Floor" && !landed)
		{
			aud.clip = landSnd;
			aud.Play();
			// Freezing the height stops the fall onto the floor; landed then turns on the bounce and
			// scoring logic below.
			body.constraints = RigidbodyConstraints.FreezePositionY;
			landed = true;
		}
		if(col.gameObject.tag == "Walls")
		{
			aud.clip = bounceSnds[ Random.Range(0,bounceSnds.Length) ];
			aud.Play();
		}
		if(col.gameObject.tag == "crate")
		{
			aud.clip = bounceBallSnd;
			aud.Play();
		}
		if(col.gameObject.tag == "Player")
		{
			aud.clip = bounceMetalSnds[ Random.Range(0,bounceMetalSnds.Length) ];
			aud.Play();
		}
		if(col.gameObject.tag == "trigger2" && landed)
		{
			aud.clip = bounceElecSnd;
			aud.Play();
		}
		
		// Only a landed ball that is not held by a magnet reacts to a pulse.
		if(col.gameObject.tag == "explosion" && landed && !ignoreCol && !magnetized)
		{
			aud.clip = pulseHitSnd;
			aud.Play();
			
			if(col.gameObject.GetComponent<pulse_script>().owner)
			{
				// The ball's type is passed to the pulse's owner before the colour or rainbow
				// branch changes it.
				col.gameObject.GetComponent<pulse_script>().owner.GetComponent<arena_balls_controller>().RestoreKick(type);
			}
			
			if(type == 9)	//	color ball
			{
				// Set to 0 before Instantiate, so neither half can split again.
				type = 0;
				
				mesh.material.color = origColor;
				trail.material.SetColor("_TintColor",Color.grey);
				
				//rotate original ball
				float yRot = transform.rotation.eulerAngles.y;
				transform.rotation =  Quaternion.Euler(0f,yRot,0f);
				
				//duplicate ball
				Vector3 newPos = transform.position + (transform.right * 2f);
				// The two halves end up 2 units either side of the old position, 4 units apart
				// along the ball's right axis.
				transform.position = transform.position - (transform.right * 2f);
				
				//set clone's position
				GameObject ballClone = Instantiate(gameObject,newPos,transform.rotation) as GameObject;
				// The clone skips the floor landing and bounces as a landed ball right away.
				ballClone.GetComponent<ball_behaviour>().landed = true;
				
				aud.clip = greenBallSnd;
				aud.Play();
			}
			else if(type == 11)	//	rainbow ball
			{
				List<int> randBalls = new List<int>();
				randBalls.Add(1);
				randBalls.Add(2);
				randBalls.Add(7);
				randBalls.Add(8);
				randBalls.Add(9);
				randBalls.Add(10);
				
				// Picks one of the six types with equal chance; 3 to 6 and 11 are not in the list,
				// so a rainbow ball never rerolls into itself.
				int randBall = randBalls[ Random.Range(0,randBalls.Count) ];
				type = randBall;
				UpdateColor();
				aud.clip = rainbowBallSnd;
				aud.Play();
			}
		}
		
		if(landed && !ignoreCol && !magnetized)
		{
			if(col.gameObject.tag == "Walls" || col.gameObject.tag == "Player" || col.gameObject.tag == "crate" || col.gameObject.tag == "trigger2")
			{
				// With a radius of 0 the full push of 8 applies whatever the distance, and
				// VelocityChange ignores mass; the torque opposes the new velocity to spin the
				// ball.
				body.AddExplosionForce(8f,col.gameObject.transform.position,0f,0f,ForceMode.VelocityChange);
				body.AddRelativeTorque(-body.velocity * 25f);
			}
			else if(col.gameObject.tag == "explosion")
			{
				body.AddExplosionForce(24f,col.gameObject.transform.position,0f,0f,ForceMode.VelocityChange);
				body.AddRelativeTorque(-body.velocity * 30f);
			}
		}
	}
	
	/// <summary>
	/// Repeats the push every physics step while contact lasts, so a ball resting against a wall or
	/// player keeps getting pushed off.
	/// </summary>
	void OnCollisionStay (Collision col)
	{
		if(landed && !ignoreCol && !magnetized)
		{
			if(col.gameObject.tag == "Walls" || col.gameObject.tag == "Player" || col.gameObject.tag == "crate" || col.gameObject.tag == "trigger2")
			{
				body.AddExplosionForce(8f,col.gameObject.transform.position,0f,0f,ForceMode.VelocityChange);
				body.AddRelativeTorque(-body.velocity * 25f);
			}
			else if(col.gameObject.tag == "explosion")
			{
				body.AddExplosionForce(24f,col.gameObject.transform.position,0f,0f,ForceMode.VelocityChange);
				body.AddRelativeTorque(-body.velocity * 30f);
			}
		}
	}
	
	void FixedUpdate ()
	{
		// A worked case: speed 60 becomes 48 and speed 10 becomes 20, with direction kept; a zero
		// velocity stays zero, because normalizing a zero vector gives zero.
		if(!magnetized)
		{
			if(body.velocity.magnitude > maxSpeed)
			{
				body.velocity = body.velocity.normalized * maxSpeed;
			}
			else if(body.velocity.magnitude < minSpeed)
			{
				body.velocity = body.velocity.normalized * minSpeed;
			}
		}
		else
		{
			// A held ball stays still and rides on its parent's movement instead.
			body.velocity = Vector3.zero;
		}
	}

	void BallDisposer ()
	{
		// Turning off the collider stops further hits and goal triggers while the ball fades.
		GetComponent<SphereCollider>().enabled = false;
		disposed = true;
	}
	
	/// <summary>
	/// The ball can start out as a trigger; on landing it is lifted 0.4 units and made solid, so
	/// later contacts use OnCollisionEnter.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{
		if(col.gameObject.tag == "Floor" && !landed)
		{
			aud.clip = landSnd;
			aud.Play();
			body.constraints = RigidbodyConstraints.FreezePositionY;
			landed = true;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.4f,transform.localPosition.z);
			GetComponent<SphereCollider>().isTrigger = false;
		}
		
		if(col.gameObject.tag == "trigger1" && landed)
		{
			// Shield balls never score; they only give their effect further down.
			if(type != 3)
			{
				// A goal_behaviour marks a versus goal; any other trigger1 is treated as an oxide
				// goal.
				if(col.gameObject.GetComponent<goal_behaviour>())
				{
					// Normal balls do 1 damage, disc kick does 2, and neo oxide does -1.
					int damage = 1;
					if(type == 7)	//	disc kick
					{
						damage = 2;
					}
					else if(type == 10)	//	neo oxide
					{
						damage = -1;
					}
					col.gameObject.GetComponent<goal_behaviour>().Snd_Goal(damage);
				}
				else	//	oxide goal
				{
					col.gameObject.GetComponent<goal_oxide>().Snd_Goal();
				}
			}
			
			//add time to multiballs timer
			if(type >= 4 && type <= 6)	//	power-ups
			{
				bool isAIwin = false;
				//if goal isn't the oxide
				if(col.gameObject.GetComponent<goal_behaviour>())
				{
					int owner = col.gameObject.GetComponent<goal_behaviour>().goal_owner;
					round_manager_balls round_manager = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
					if(round_manager.playerObjects[owner].GetComponent<arena_balls_controller>().isAI){isAIwin = true;}
				}
				//if goal is an oxide goal with the ai owning it
				else if(!col.gameObject.GetComponent<goal_oxide>().owner_player){isAIwin = true;}
				
				//multiballs is extended by 1 second when the goal belongs to an ai
				if(isAIwin)
				{
					GameObject timerObj = GameObject.Find("gui_arcade_timer");
					timerObj.GetComponent<arc_timer>().FreezeTimer(1f);
				}
			}
			
			//hit boss behavior
			if(type == 1 || type == 3)	//	red oxide or shield
			{
				if(!col.gameObject.GetComponent<goal_behaviour>())	//	oxide boss goal
				{
					// This path disposes the ball and returns, so the type 8 step and the final
					// BallDisposer call never run for boss goals.
					BallDisposer();
					game_manager_boss_oxide oxideScript = GameObject.Find("game_manager_boss_oxide").GetComponent<game_manager_boss_oxide>();
					if(type == 1)	//	red oxide
					{
						if(!col.gameObject.GetComponent<goal_oxide>().owner_player)	//	player scored on own goal
						{
							if(oxideScript.bossObject && oxideScript.bossObject.GetComponent<arena_balls_controller>().isControllable)
							{
								oxideScript.bossObject.GetComponent<arena_balls_controller>().Stun();
							}
						}
						else	//	player scored on boss goal
						{
							//stun human player(s)
							if(oxideScript.playerObjects[1] && oxideScript.playerObjects[1].GetComponent<arena_balls_controller>().isControllable)
							{
								oxideScript.playerObjects[1].GetComponent<arena_balls_controller>().Stun();
							}
							if(oxideScript.playerObjects[2] && oxideScript.playerObjects[2].GetComponent<arena_balls_controller>().isControllable)
							{
								oxideScript.playerObjects[2].GetComponent<arena_balls_controller>().Stun();
							}
						}
					}
					else if(type == 3 && col.gameObject.GetComponent<goal_oxide>().owner_player)	//	player shield
					{
						oxideScript.playerObjects[1].GetComponent<arena_balls_controller>().Activate_Shield();
					}
					return;
				}
				else	//	versus goal 
				{
					int owner = col.gameObject.GetComponent<goal_behaviour>().goal_owner;
					round_manager_balls round_manager = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
					
					// Effects are skipped once the round is ending or when the goal owner's player
					// object is gone.
					if(!round_manager.roundEnding && round_manager.playerObjects[owner])
					{
						if(type == 1)	//	red oxide
						{
							if(round_manager.playerObjects[owner].GetComponent<arena_balls_controller>().isControllable)
							{
								round_manager.playerObjects[owner].GetComponent<arena_balls_controller>().Stun();
							}
						}
						else if(type == 3)	//	shield
						{
							round_manager.playerObjects[owner].GetComponent<arena_balls_controller>().Activate_Shield();
						}
					}
				}
			}
			
			if(type == 8 && col.gameObject.GetComponent<goal_behaviour>())	//	return big/small kick to normal
			{
				int owner = col.gameObject.GetComponent<goal_behaviour>().goal_owner;
				round_manager_balls round_manager = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
					
				if(!round_manager.roundEnding && round_manager.playerObjects[owner] && round_manager.playerObjects[owner].GetComponent<arena_balls_controller>().isControllable)
				{
					// Multi kick puts the goal owner's kick back to 2.
					round_manager.playerObjects[owner].GetComponent<arena_balls_controller>().Change_Kick(2);
				}
			}
			
			BallDisposer();
		}
		
		// Any trigger3 except the shield clone works as a magnet.
		if(!magnetized && col.gameObject.tag == "trigger3" && landed && col.gameObject.name != "shield(Clone)")
		{
			aud.clip = magnetizedSnd;
			aud.Play();
			
			GameObject intersect = col.gameObject;
			// Parenting to the magnet's parent makes the held ball travel with it.
			transform.parent = intersect.transform.parent;
			
			magnetized = true;
			ignoreCol = true;
			body.velocity = Vector3.zero;
			trail.enabled = false;
		}
	}
	
	void OnTriggerStay (Collider col)
	{
		// The shield pushes the ball out with 8 units of velocity change for as long as they
		// overlap.
		if(!magnetized && col.gameObject.tag == "trigger3" && landed && col.gameObject.name == "shield(Clone)")
		{
			body.AddExplosionForce(8f,col.transform.position,0f,0f,ForceMode.VelocityChange);
		}
	}
	
	/// <summary>
	/// Frees the ball from a magnet by pushing it away from the holder's position with the given
	/// strength. With no parent, the push starts at the ball's own position, and the ball is set up
	/// as landed, made solid and retagged.
	/// </summary>
	public void Magnet_Fire(float strength)
	{
		GetComponent<AudioSource>().clip = greenBallSnd;
		GetComponent<AudioSource>().Play();
		
		GetComponent<TrailRenderer>().enabled = true;
		
		magnetized = false;
		ignoreCol = false;
		if(transform.parent)
		{
			GetComponent<Rigidbody>().AddExplosionForce(strength,transform.parent.position,0f,0f,ForceMode.VelocityChange);
			transform.parent = null;
		}
		else
		{
			GetComponent<Rigidbody>().AddExplosionForce(strength,transform.position,0f,0f,ForceMode.VelocityChange);
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
			landed = true;
			GetComponent<SphereCollider>().isTrigger = false;
			gameObject.tag = "wumpa";
		}
	}
}
