/*
 * A Unity component for an arena powerup. When it spawns it raycasts downward to find a resting
 * height, and Update drops it there, spins it and destroys it when its lifetime runs out, unless
 * it has a parent. A Player-tagged object touching it passes it to that player's crate or polar
 * controller through Powerup_Pickup. PickedUp sets isActive, which blocks further pickups and
 * turns on the follow-parent, hoover and weight-sound logic. The Deploy methods spawn rockets,
 * weights or rings around the parent. Deploy_Jewel throws the object as a physics body, and it
 * scores when it hits a trigger1 collider. The padlock variant hops between empty neighbouring
 * tiles of the pogo round's grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class powerup_pickup : MonoBehaviour {
	
	public AudioClip pickupSnd;
	public AudioClip weightSnd;
	public AudioClip fireSnd;
	public AudioClip spawnSnd;
	private bool isLocal=true;
	public GameObject bigweightPrefab;
	public GameObject rocketPrefab;
	public int ammo;
	public bool fell;
	/// <summary>
	/// Seconds before Deploy_Rockets may fire again. Update counts it down.
	/// </summary>
	private float ammoCooldown;
	public bool isHoover;
	private bool isActive;
	/// <summary>
	/// Seconds left before self-destruct. It only counts down while unparented, not isForever and
	/// above zero, so a value of zero or less at spawn means the object never expires.
	/// </summary>
	public float lifeTimer=10;
	/// <summary>
	/// The scene object named "ring". Hoover powerups look it up in Start, and its height sets
	/// where the hoover pulls wumpas.
	/// </summary>
	private GameObject ring;
	public AudioSource assist_snd;
	public bool isForever;
	public bool quadRocket;
	
	public int rocketType;
	public bool pogoCheck;
	
	public bool isPadlock;
	public round_manager_pogo pogoManager;
	/// <summary>
	/// Seconds until the next padlock hop. Landing resets it to 1.5, and so does every hop attempt.
	/// </summary>
	public float padlockTimer;
	/// <summary>
	/// Grid coordinates on the pogo board, passed to Find_Tile. They change only when a hop finds
	/// an empty tile.
	/// </summary>
	public Vector2 powerupTile;
	public Vector3 padlockTarget=Vector3.zero;
	
	public int playerOwned;
	public Transform arenaCenter;
	
	public bool isMoving;
	/// <summary>
	/// Resting position from the downward raycast. Vector3.zero means no ground was found yet, and
	/// Update keeps retrying the raycast until a real target appears.
	/// </summary>
	public Vector3 fallTarget=Vector3.zero;
	public Vector3 moveDirection=Vector3.zero;
	public float moveSpeed;
	
	private Rigidbody rbody;
	
	public bool fullSpeedReached;
	public bool scored;
	public int scoreAmount;
	public float speedCap;
	public bool isRelic;
	
	/// <summary>
	/// Spawn position. Update moves the object back here when a thrown jewel leaves the play area.
	/// </summary>
	public Vector3 orig_pos;
	
	public MeshRenderer proxy_renderer;
	
	void Start () {
		// Volume is scaled by both option sliders, so for example sfx 0.8 and master 0.5 give
		// 0.5*0.8*0.5 = 0.2.
		GetComponent<AudioSource>().volume = 0.5f * options_manager.sfxVolume * options_manager.masterVolume;
		
		if(isHoover) {
			ring = GameObject.Find("ring");
		}
		
		if(assist_snd) { 
			assist_snd.volume = 0.4f * options_manager.masterVolume * options_manager.sfxVolume;
		}
		
		if(spawnSnd) {
			GetComponent<AudioSource>().clip = spawnSnd;
			GetComponent<AudioSource>().Play();
		}
		
		// A bomb is treated as already landed, so Update's drop code, including the bomb's
		// destroy-below-y-2 check, is skipped unless fell is cleared later.
		if(gameObject.name == "powerup_bomb(Clone)") {
			fell = true;
		}
		
		if(isPadlock) {
			pogoManager = GameObject.Find ("round_manager_pogo").GetComponent<round_manager_pogo> ();
		}
		
		// The capsule starts as a trigger, so players pass through it and OnTriggerEnter fires.
		// Deploy_Jewel makes it solid while it is thrown.
		if( GetComponent<CapsuleCollider>() ) { 
			GetComponent<CapsuleCollider>().isTrigger = true;
		}
		
		if( GetComponent<Rigidbody>() ) { 
			rbody = GetComponent<Rigidbody>();
		}
		
		// Sets the rest height above the hit point: rockets sit 4 units up, wumpa and slomo sit
		// 2.5 below, and everything else sits 2.5 up. For example, a floor hit at y=0 gives a
		// rocket a fallTarget.y of 4.
		float height_offset=2.5f;
		if(gameObject.name=="powerup_rocket(Clone)") { 
			height_offset=4f;
		}
		
		if(gameObject.name=="powerup_wumpa(Clone)" || gameObject.name=="powerup_slomo(Clone)") { 
			height_offset=-2.5f;
		}
		
		bool terrainFound=false;
		RaycastHit hit;

		// The ray starts 1 unit above the object, so an object already resting on the floor still
		// hits it.
		if(Physics.Raycast (transform.position + Vector3.up*1.0f, -Vector3.up, out hit)){
			if(hit.collider.gameObject.tag=="Floor" || hit.collider.gameObject.tag=="trigger1"){
				fallTarget = new Vector3(transform.position.x,hit.point.y+height_offset,transform.position.z);
				terrainFound=true;
			}
		}
		
		//Death bug fix (all powerups fall down a bit to re-enter the arena)
		if(!terrainFound) {
			// The same ray is cast again, and this time only a hit on Death_plane counts. The
			// target is placed 10 units below that hit, so the drop carries the object down
			// through the plane.
			if(Physics.Raycast (transform.position + Vector3.up*1.0f, -Vector3.up, out hit)){
				if(hit.collider.gameObject.name=="Death_plane") {
					fallTarget = new Vector3(transform.position.x,hit.point.y-10,transform.position.z);
					terrainFound=true;
				}
			}
		}
		
		//No terrain found
		if(!terrainFound) { 
			// Stays at the zero sentinel so Update repeats the search every frame.
			fallTarget = Vector3.zero;
		}
		
		orig_pos = transform.position;
		
	}//End of start function
	
	
	
	
	void Update () {
		
		// Nothing advances while the game is paused. Lifetime, cooldowns and hops all freeze.
		if(Time.timeScale==0.0f) { 
			return;
		}
		
		if(!fell) {
			// Repeats Start's raycast with the same offsets until ground or the death plane turns
			// up under the object.
			if(fallTarget==Vector3.zero) {
				
				float height_offset=2.5f;
				if(gameObject.name=="powerup_rocket(Clone)") { 
					height_offset=4f;
				}
				
				if(gameObject.name=="powerup_wumpa(Clone)" || gameObject.name=="powerup_slomo(Clone)") { 
					height_offset=-2.5f;
				}
				
				bool terrainFound=false;
				RaycastHit hit;
				if(Physics.Raycast (transform.position + Vector3.up*1.0f, -Vector3.up, out hit)){
					if(hit.collider.gameObject.tag=="Floor" || hit.collider.gameObject.tag=="trigger1"){
						fallTarget = new Vector3(transform.position.x,hit.point.y+height_offset,transform.position.z);
						terrainFound=true;
					}
				}
				
				//Death bug fix (all powerups fall down a bit to re-enter the arena)
				if(!terrainFound) {
					if(Physics.Raycast (transform.position + Vector3.up*1.0f, -Vector3.up, out hit)){
						if(hit.collider.gameObject.name=="Death_plane") {
							fallTarget = new Vector3(transform.position.x,hit.point.y-10,transform.position.z);
							terrainFound=true;
						}
					}
				}
			}
		}
		
		// Rockets spin around their local z axis. Other powerups spin around y, but only while
		// they are not being thrown.
		if(gameObject.name=="powerup_rocket(Clone)") { 
			transform.Rotate(new Vector3(0,0,200*Time.deltaTime));
		} else {
			if(!isMoving) {
				transform.Rotate(new Vector3(0,200*Time.deltaTime,0));
			}
		}
		
		if(ammoCooldown>0) { 
			ammoCooldown-=Time.deltaTime;
		}
		
		if(!fell) { 
			if(fallTarget!=Vector3.zero) {
				// Only y changes, at 30 units per second. fell becomes true only when the position
				// equals fallTarget exactly, so x and z must not have changed since the target was
				// taken.
				transform.position=Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,fallTarget.y,transform.position.z),30*Time.deltaTime);
				if(transform.position==fallTarget) { 
					fell=true;
				}
				
				// A bomb that drops below height 2 is removed instead of landing.
				if(gameObject.name=="powerup_bomb(Clone)") {
					if(transform.position.y<2) { 
						Destroy(gameObject);
					}
				}
				
				// A padlock starts its hop timer at the moment it lands, and its current spot
				// becomes the first target for the lerp.
				if(fell) {
					if(isPadlock) {
						padlockTarget=transform.position;
						padlockTimer=1.50f;
					}
				}
				
			}
		}
		
		//Follow parent
		if(transform.parent) {
			if(gameObject.name!="powerup_slomo(Clone)") {
				// A held powerup floats 8 units above its holder, while slomo floats 4 above.
				transform.position=new Vector3(transform.parent.position.x,transform.parent.position.y+8,transform.parent.position.z);
			} else {
				transform.position=new Vector3(transform.parent.position.x,transform.parent.position.y+4,transform.parent.position.z);
			}
		}
		
		//Weight bonus
		if(gameObject.name=="powerup_weight(Clone)" || gameObject.name=="powerup_lightning(Clone)") {
			if(transform.parent) {
				float powerup_timer=0;
				
				// The holder is assumed to be a crate controller or else a polar controller. Any
				// other parent would fail on the GetComponent result.
				if(transform.parent.gameObject.GetComponent<arena_crate_controller>()) {
					powerup_timer = transform.parent.gameObject.GetComponent<arena_crate_controller>().powerup_timer;
				} else {
					powerup_timer = transform.parent.gameObject.GetComponent<arena_polar_controller>().powerup_timer;
				}
				
				// Once the holder's timer runs out, the loop sound stops and the rest of this
				// Update is skipped for the frame.
				if(powerup_timer<=0) {
					AudioSource loopy = GetComponent<AudioSource>();
					loopy.Stop();
					return;
				}
				
				if(powerup_timer>0) { 
					AudioSource loopy = GetComponent<AudioSource>();
					// Pitch rises as the holder's timer runs down. A timer of 8 gives factor 0 and
					// pitch 1, 4 gives 0.5 and pitch 2, and 1 gives 0.875 and pitch 2.75. A timer
					// above 8 gives a pitch below 1.
					float pitch_factor = 1-(powerup_timer/8.0f);
					loopy.pitch = 1 + (2*pitch_factor);
				}
			}
		}
		
		//Lifetimer
		if(!transform.parent) { 
			if(lifeTimer>0 && !isForever) {
				lifeTimer-=Time.deltaTime;
				if(lifeTimer<=0) { 
					Destroy(gameObject);
				}
			}
		}
		
		//Hoover stuff
		if(isHoover) { 
			if(isActive) { 
			// Needs a parent with arena_crate_controller and the ring found in Start. Pulled
			// objects must be wumpa-tagged, lack powerup_pickup (so other powerups are excluded)
			// and have a playerLoon that matches the holder.
			int playerOwner = transform.parent.gameObject.GetComponent<arena_crate_controller>().playerUsing;
			GameObject[] wumpas = GameObject.FindGameObjectsWithTag("wumpa");
			// The pull point sits at the holder's x and z, 9 units above the ring. Wumpas move
			// toward it at 20 units per second.
			Vector3 hoover_pos = new Vector3(transform.parent.transform.position.x,ring.transform.position.y+9,transform.parent.transform.position.z);
				foreach(GameObject wumpa in wumpas) {
					if(!wumpa.GetComponent<powerup_pickup>()) {
						if(wumpa.GetComponent<wumpa_pickup>().playerLoon==playerOwner) {
							wumpa.transform.position=Vector3.MoveTowards(wumpa.transform.position,hoover_pos,20*Time.deltaTime);
						}
					}
				}
			}
		}
		
		
		
		
		// A landed padlock that nobody holds tries one hop every 1.5 seconds.
		if(isPadlock) {
			if(fell) {
				if(!isActive) {
					if(padlockTimer>0) {
						padlockTimer-=Time.deltaTime;
						if(padlockTimer<=0) {
							//Pick another tile
							bool oneFound=false;
							
							int testtile;
							// Directions 0 to 3 mean +x, -x, +y and -y on the tile grid. A
							// direction is removed when its tile is not empty, so the loop ends
							// after at most four tries.
							List<int> directions = new List<int>();
							directions.Add(0);
							directions.Add(1);
							directions.Add(2);
							directions.Add(3);
							int selector=-1;
							while(!oneFound)
							{
								testtile = directions[Random.Range(0,directions.Count)];
								
								if(testtile==0) { 
									selector = pogoManager.Find_Tile((int)powerupTile.x+1,(int)powerupTile.y);
								} else if(testtile==1) { 
									selector = pogoManager.Find_Tile((int)powerupTile.x-1,(int)powerupTile.y);
								} else if(testtile==2) { 
									selector = pogoManager.Find_Tile((int)powerupTile.x,(int)powerupTile.y+1);
								} else {
									selector = pogoManager.Find_Tile((int)powerupTile.x,(int)powerupTile.y-1);
								}
								
								// powerupTile and padlockTarget change only when the neighbour is
								// empty. The target keeps the padlock's own height, so only x and
								// z change.
								if(pogoManager.Is_Empty_Tile(selector)) { 
									
									if(testtile==0) { 
										powerupTile.x=powerupTile.x+1;
									} else if(testtile==1) { 
										powerupTile.x=powerupTile.x-1;
									} else if(testtile==2) { 
										powerupTile.y=powerupTile.y+1;
									} else {
										powerupTile.y=powerupTile.y-1;
									}
									
									padlockTarget = pogoManager.tiles[selector].transform.position;
									padlockTarget = new Vector3(padlockTarget.x,transform.position.y,padlockTarget.z);
									oneFound=true;
								} else {
									directions.Remove(testtile);
								}
								
								// If all four neighbours are blocked, the target stays where it
								// was and the padlock waits for the next timer cycle.
								if(directions.Count<=0) { 
									oneFound=true;
								}
								
							}//End of OneFound loop
							
							
							
							padlockTimer=1.50f;
						}
					}
				// Runs every frame, not just on hops. It closes 5*deltaTime of the remaining gap
				// each frame, so the padlock eases onto the new tile.
				transform.position=Vector3.Lerp(transform.position,padlockTarget,Time.deltaTime*5.0f);
					
				}
			}
		}
		
		if(isMoving) {
			if(speedCap>0) { 
				// The cap drops by 4 per second and is clamped between 0 and moveSpeed. For
				// example, a launch at 40 is fully stopped after 10 seconds.
				speedCap=Mathf.Clamp(speedCap-Time.deltaTime*4,0,moveSpeed);
			}
			rbody.velocity=Vector3.ClampMagnitude(rbody.velocity,speedCap);
			
			// The jewel counts as at rest once both its speed and cap are below 2 and it is within
			// 0.1 of its resting height. It then freezes and becomes a trigger again so it can be
			// picked up.
			if(rbody.velocity.magnitude<2 && speedCap<2) {
				
				if(transform.position.y<=(fallTarget.y+0.1f)) { 
					isMoving=false;
					rbody.constraints=RigidbodyConstraints.FreezeAll;
					GetComponent<CapsuleCollider>().isTrigger=true;
				}
				
				
			}
			
			// A jewel more than 24 units horizontally from point (17.4, -22) is reset to its spawn
			// point. Clearing fell makes the drop logic run again.
			if(Vector2.Distance(
				new Vector2(transform.position.x,transform.position.z),
				new Vector2(17.4f,-22.0f)
			)>24.0f
			) {
				transform.position = orig_pos;
				rbody.velocity = Vector3.zero;
				rbody.constraints=RigidbodyConstraints.FreezeAll;
				GetComponent<CapsuleCollider>().isTrigger=true;
				fell=false;
				isMoving=false;
			}
			
		}
		
	}//End of Update function
	
	public void Deploy_Weight() { 
		// Needs a parent, because the weight spawns at the holder's position.
		Instantiate(bigweightPrefab, transform.parent.position, new Quaternion(0,-180,0,0));
	}//End of Deploy_Weight
	
	public void Deploy_Rockets(int player, int dir) { 
		// Calls made while the cooldown is running are ignored. In pogo mode the cooldown is 0.1
		// seconds, and otherwise it is 1 second.
		if(ammoCooldown>0) { 
			return;
		}
		
		if(!pogoCheck) { 
			ammoCooldown=1.0f;
		} else {
			ammoCooldown=0.1f;
		}
		
		// Ammo is decremented with no floor check. Callers decide when it runs out.
		ammo-=1;

		
		GameObject go;
		// Rockets spawn 2.25 above the holder. In pogo mode they spawn 4 above the holder
		// controller's spawn height instead.
		float bullet_height = transform.parent.position.y+2.25f;
		
		if(pogoCheck) { 
			bullet_height = transform.parent.gameObject.GetComponent<arena_pogo_controller>().spawn.y+4.0f;
		}
		
		// Types 0 and 4 fire a cross of four rockets, offset 3 units along +x, +z, -x and -z. Only
		// the first keeps its sound, so a volley plays one launch sound.
		if(rocketType==0 || rocketType==4) {
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x+3,bullet_height,transform.parent.position.z), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,270,0));
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}
			
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x,bullet_height,transform.parent.position.z+3), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,180,0));
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}//End of instants
			
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x-3,bullet_height,transform.parent.position.z), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,90,0));
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}
			
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x,bullet_height,transform.parent.position.z-3), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}
		}//End of rocket type
		
		if(rocketType==2 || rocketType==1) {
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x,bullet_height,transform.parent.position.z), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			// dir -1 follows the holder's yaw minus 180. Values 0 to 3 use fixed yaws, and any
			// other value leaves the rocket unrotated.
			if(dir==-1) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,transform.parent.rotation.eulerAngles.y-180,0));  }
			if(dir==0) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,180,0));  }
			if(dir==1) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,270,0));  }
			if(dir==2) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));  }
			if(dir==3) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,90,0));  }
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}
		}
		
		// Type 3 fires two rockets from the same point, aimed 180 degrees apart, using the same
		// dir rules.
		if(rocketType==3) {
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x,bullet_height,transform.parent.position.z), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			if(dir==-1) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,transform.parent.rotation.eulerAngles.y,0));  }
			if(dir==0) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));  }
			if(dir==1) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,90,0));  }
			if(dir==2) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,180,0));  }
			if(dir==3) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,270,0));  }
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}
			
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x,bullet_height,transform.parent.position.z), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			if(dir==-1) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,transform.parent.rotation.eulerAngles.y-180,0));  }
			if(dir==0) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,180,0));  }
			if(dir==1) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,270,0));  }
			if(dir==2) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));  }
			if(dir==3) {   go.transform.rotation = Quaternion.Euler(new Vector3(-90,90,0));  }
			if(pogoCheck) { 
				go.GetComponent<rocket_deployed>().isInstant=true;
			}
		}
		
		// Unless quadRocket is set, four muted diagonal rockets are added to whatever the type
		// fired, so type 0 fires eight in total. These never get isInstant.
		if(!quadRocket) { 
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x-3,bullet_height,transform.parent.position.z-3), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,45,0));

			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x-3,bullet_height,transform.parent.position.z+3), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,135,0));
			
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x+3,bullet_height,transform.parent.position.z-3), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,315,0));
			
			go=(GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x+3,bullet_height,transform.parent.position.z+3), Quaternion.identity);
			go.GetComponent<rocket_deployed>().source_player=player;
			go.GetComponent<AudioSource>().mute=true;
			go.transform.rotation = Quaternion.Euler(new Vector3(-90,225,0));
		}//Quad check
		
		
		
	}//End of Deploy_Rockets
	
	public void Deploy_Rocket(int player) { 
		// Ammo is spent with no cooldown check. The rocket spawns 3 units ahead of the holder and
		// 1.5 up, pitched 90 degrees and facing along the holder's yaw.
		ammo-=1;
		
		GameObject go = (GameObject)Instantiate(rocketPrefab, transform.parent.position+transform.parent.forward*3+transform.parent.up*1.50f, Quaternion.identity);
		go.transform.localRotation = Quaternion.Euler(90,transform.parent.rotation.eulerAngles.y,0);
		go.GetComponent<rocket_deployed>().source_player=player;
	}//End of Deploy_Rocket
	
	public void Deploy_Ring(int player, bool medieval=false, bool medalmode=false, bool relicmode=false, bool isAI=false) { 
		// rocketPrefab here must carry ring_deployed. The ring is parented to the holder, so it
		// moves with them.
		GameObject go = (GameObject)Instantiate(rocketPrefab, new Vector3(transform.parent.position.x,transform.parent.position.y+2,transform.parent.position.z), Quaternion.identity);
		go.transform.parent = transform.parent;
		go.GetComponent<ring_deployed>().source_player=player;
		if(medieval) { 
			// Medieval rings look up the dragon round manager and use player as an index into
			// playerObjects, so the index must be in range.
			round_manager_dragon temp = GameObject.Find("round_manager_dragon").GetComponent<round_manager_dragon>();
			
			go.GetComponent<ring_deployed>().source_player_obj = temp.playerObjects[player];
			
			go.GetComponent<ring_deployed>().isMash=true;
			go.GetComponent<ring_deployed>().isPowered=true;
			go.GetComponent<ring_deployed>().isMedieval=true;
			go.GetComponent<ring_deployed>().isMedal=medalmode;
			go.GetComponent<ring_deployed>().isRelic = relicmode;
			go.GetComponent<ring_deployed>().sourceAI=isAI;
		}
	}//End of Deploy_Ring
	
	public void PickedUp () { 
		
		AudioSource s = gameObject.GetComponent<AudioSource>();
		s.clip=pickupSnd;
		s.Play ();
		
		// Hides the ground projector while the powerup is held. Deploy_Jewel turns it back on.
		Projector p = gameObject.GetComponentInChildren<Projector>();
		p.enabled=false;
		
		gameObject.GetComponent<CapsuleCollider>().isTrigger=true;
		
		isActive=true;
		fell=true;
		isMoving=false;
		
		// Clearing scored lets the next throw score again.
		scored=false;
		fullSpeedReached=false;
		
		if(rbody) { 
			rbody.constraints=RigidbodyConstraints.FreezeAll;
		}
		
		if(gameObject.name=="powerup_weight(Clone)" || gameObject.name=="powerup_lightning(Clone)") {
			// For weight and lightning, the assist source plays the pickup sound while the main
			// source switches to looping weightSnd. Update then varies that loop's pitch.
			assist_snd.clip=pickupSnd;
			assist_snd.Play();
			
			s.loop=true;
			s.clip=weightSnd;
			s.Play ();
		}
	}//End of PickedUp function
	
	public void Powerup_Passed() {
		assist_snd.clip=pickupSnd;
		assist_snd.Play ();
	}//End of Powerup_Passed
	
	public void Mask_Over() {
		assist_snd.clip=fireSnd;
		assist_snd.Play ();
	}//End of Mask_Over
	
	public void Deploy_Jewel(int player, Vector3 dir, int score_count, float movefactor,bool damaged=false) {
		
		Projector p = gameObject.GetComponentInChildren<Projector>();
		p.enabled=true;
		
		// This reverses PickedUp: the object can be picked up again and becomes a thrown physics
		// body.
		isActive=false;
		
		
		isMoving=true;
		
		moveDirection=dir;
		// Adds a slight upward tilt to the throw direction.
		moveDirection=moveDirection+Vector3.up*0.1f;
		
		// The impulse and the starting speed cap are both 40*movefactor, so a movefactor of 0.5
		// gives 20.
		moveSpeed=40.0f*movefactor;
		speedCap=40.0f*movefactor;
		
		playerOwned=player;
		scoreAmount=score_count;
		
		// A damaged throw is slower, at 22*movefactor. Its owner 0 fails the playerOwned>0 check
		// in OnCollisionEnter, so it never scores.
		if(damaged) {
			moveSpeed=22.0f*movefactor;
			speedCap=22.0f*movefactor;
			
			playerOwned=0;
			scoreAmount=0;
		}//DAMAGED, no score
		
		// A solid collider makes hits arrive in OnCollisionEnter rather than OnTriggerEnter.
		GetComponent<CapsuleCollider>().isTrigger=false;
		
		
		rbody.AddForce(moveDirection*moveSpeed,ForceMode.Impulse);
		rbody.constraints=RigidbodyConstraints.FreezeRotation;
	}
	
	void OnCollisionEnter (Collision collision) { 
		GameObject col = collision.gameObject;
		
		if(col.name == "Death_plane") {
			Destroy(gameObject);
		}
		
		if(col.tag=="floor" || col.tag=="Floor" || col.tag=="trigger1") {
			fell=true;
		}
		
		if(col.tag=="trigger1") {
			//CRASH!
			if(isMoving) {
				// scored limits scoring to one per throw, and PickedUp resets it. The manager is
				// looked up by name on each scoring hit.
				if(!scored && playerOwned>0) {
						round_manager_dragon manager = GameObject.Find ("round_manager_dragon").GetComponent<round_manager_dragon>();
						
						if(manager.playerObjects[playerOwned]) {
						
							// Medal mode heals the thrower by scoreAmount. Otherwise Heal_Player
							// gets the negated amount.
							if(manager.medalMode) {
								manager.playerObjects[playerOwned].GetComponent<arena_polar_controller>().Heal_Player(scoreAmount);
							} else {
								manager.playerObjects[playerOwned].GetComponent<arena_polar_controller>().Heal_Player(-scoreAmount);
							}
							
							if(isRelic) { 
								GameObject time_holder = GameObject.Find("gui_arcade_timer");
								// In relic mode, the arcade timer is frozen for scoreAmount.
								time_holder.GetComponent<arc_timer>().FreezeTimer(scoreAmount);
							}
							
							manager.Target_Sound(scoreAmount);
							
							scored=true;
						}
				}
				
			}
			
		}
		
	}//End of OnCollisionEnter
	
	void OnTriggerEnter (Collider col) { 
		GameObject go = col.gameObject;
		// A held powerup ignores all triggers, so it cannot be picked up again or destroyed by the
		// death plane while held.
		if(isActive) { 
			return;
		}
		
		if(go.tag=="Player") {
			// A crate controller takes priority over a polar controller on the same object.
			if(go.GetComponent<arena_crate_controller>()) {
				go.GetComponent<arena_crate_controller>().Powerup_Pickup(gameObject);
			} else if(go.GetComponent<arena_polar_controller>()) {
				go.GetComponent<arena_polar_controller>().Powerup_Pickup(gameObject);
			}
		}
		
		if(go.name == "Death_plane") {
			Destroy(gameObject);
		}
		
		if(go.tag=="floor" || go.tag=="Floor" || go.tag=="trigger1") {
			fell=true;
		}
	}//End of OnTriggerEnter
}//End of powerup_pickup class
