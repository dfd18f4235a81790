/*
 * Periodically spawns nitro crates and launches each one at a chosen player. Start keeps the
 * object active only in a mod battle with the NITRO LAUNCH modifier or in an adventure with item
 * type 2, and disables it otherwise. Update counts down throw_timer, then plays the launch sound,
 * spawns crate_prefab, sets target_player and calls Launched.
 */
using UnityEngine;
using System.Collections.Generic;

public class nitro_launcher : MonoBehaviour {

	public GameObject crate_prefab;
	private gamemodes gm_manager;
	private round_behaviour rnd_manager;
	private float throw_timer;

	private GameObject temp_obj;
	public AudioClip launch_snd;

	private GameObject player_obj;

    /// <summary>
    /// Set by the NITRO LAUNCH modifier; the target becomes a random remaining player instead of
    /// following the team or player 1 rule.
    /// </summary>
    private bool isRandom;

	// Use this for initialization
	void Start () {

        // Scales the inspector volume by the sound option settings once.
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * options_manager.sfxVolume * options_manager.masterVolume;

		gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		rnd_manager = GameObject.Find("game_manager").GetComponent<round_behaviour>();

        //check 
        if(gm_manager){
            //in mod battle
            if(gm_manager.isModBattle == true){
                // Checks every modifier, and any match sets isRandom.
                for(int tempmod = 0; tempmod < gm_manager.modifiers.Length; tempmod++){
                    if(gm_manager.modifiers[tempmod] == "NITRO LAUNCH"){
                        isRandom = true;
                    }
                }
            }

            if(isRandom == true || (gm_manager.advActive == true && gm_manager.advItemType == 2)){
                // The first launch comes after 7 to 11 seconds.
                throw_timer = Random.Range(7f,11f);
            }
            else{
                gameObject.SetActive(false);
            }
        }
        else{
            gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Rearms the first-launch delay without checking again whether launches are enabled.
    /// </summary>
    public void Reset(){
        throw_timer = Random.Range(7f,11f);
    }

	// Update is called once per frame
	void Update () {
		if(throw_timer > 0){
			throw_timer -= Time.deltaTime;
		}
		else{

			// Pitch varies between 0.9 and 1.1 on each launch.
			GetComponent<AudioSource>().pitch = 1 + Random.Range(-0.1f,0.1f);
			GetComponent<AudioSource>().clip = launch_snd;
			GetComponent<AudioSource>().Play();

			//spawn crate
			temp_obj = (GameObject)Instantiate(crate_prefab, transform.position, Quaternion.identity);
			temp_obj.GetComponent<crate_nitro_script>().reference = false;

            // Without the modifier, in a team battle, entries 1 and 2 of playerObjects are treated
            // as the two teams. A coin flip, or a missing team 2 entry, sends the crate at team 1
            // first. Each side falls back to the other team and then to the Floor-tagged object.
            if(!isRandom){
                //in team battle
                if(gm_manager.isTeamBattle){
                    //if coinflip is tru or Team 2 isn't active, target Team 1
                    if(Random.Range(0,2) == 0 || rnd_manager.playerObjects[2] == false){
                                
                        //if team 1 still active
                        if(rnd_manager.playerObjects[1]){
                            temp_obj.GetComponent<crate_nitro_script>().target_player = rnd_manager.playerObjects[1];
                        }
                        //elif team 2 is still active
                        else if(rnd_manager.playerObjects[2]){
                            temp_obj.GetComponent<crate_nitro_script>().target_player = rnd_manager.playerObjects[2];
                        }
                        //else neither team is active???
                        else{
                            // The Floor-tagged object is the target when neither team entry
                            // remains.
                            temp_obj.GetComponent<crate_nitro_script>().target_player = GameObject.FindGameObjectWithTag("Floor");
                        }
                    }
                    //else target team 2
                    else{
                        //if team 2 still active
                        if(rnd_manager.playerObjects[2]){
                            temp_obj.GetComponent<crate_nitro_script>().target_player = rnd_manager.playerObjects[2];
                        }
                        //elif team 1 is still active
                        else if(rnd_manager.playerObjects[1]){
                            temp_obj.GetComponent<crate_nitro_script>().target_player = rnd_manager.playerObjects[1];
                        }
                        //else neither team is active???
                        else{
                            temp_obj.GetComponent<crate_nitro_script>().target_player = GameObject.FindGameObjectWithTag("Floor");
                        }
                    }
                }
                else{
                    // Outside team battles the crate targets playerObjects[1].
                    temp_obj.GetComponent<crate_nitro_script>().target_player = rnd_manager.playerObjects[1];
                }
            }
            else{
                List<int> tempActivePlayers = new List<int>();

                // Checks indices 1 through players inclusive; for example, players = 3 checks 1, 2
                // and 3 and keeps those whose object still exists.
                for(int tempVar = 1; tempVar < rnd_manager.players + 1; tempVar++){
                    if(rnd_manager.playerObjects[tempVar]){
                        tempActivePlayers.Add(tempVar);
                    }
                }

                if(tempActivePlayers.Count > 0){
                    // The int Random.Range excludes Count, so each kept index is equally likely.
                    temp_obj.GetComponent<crate_nitro_script>().target_player = rnd_manager.playerObjects[tempActivePlayers[Random.Range(0, tempActivePlayers.Count)]];
                }
                else{
                    // With no player left, the Floor-tagged object becomes the target.
                    temp_obj.GetComponent<crate_nitro_script>().target_player = GameObject.FindGameObjectWithTag("Floor");
                }
            }

            temp_obj.GetComponent<crate_nitro_script>().Launched();

			// Later launches come every 1 to 6 seconds, sooner than the first delay.
			throw_timer = Random.Range(1f,6f);
		}
	}
}
