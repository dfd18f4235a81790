/*
 * Runs a periodic gunfire hazard. It stays active only in a mod battle with the "PINSTRIPE"
 * modifier or in an adventure with item type 2, and disables itself otherwise. Update cycles
 * through idle (7 to 11 s), seeking (3 s, projector shown, sliding toward a chosen player) and
 * shooting (2.5 s, trigger collider on). It then plays a hit or miss line chosen by player_hit,
 * which OnTriggerStay sets. Reset returns it to idle at its starting position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class pinstripe_manager : MonoBehaviour{
	gamemodes gm_manager;
	round_behaviour rnd_manager;
	float throw_timer;
	float seek_timer;
	float burnout_timer;
	public AudioClip[] prep_sounds;
	public AudioClip[] done_yes_sounds, done_no_sounds;
	public AudioClip sound_shots;
	bool seeking_active;
	bool shoot_active;
	GameObject player_obj;
	public bool player_hit;
	Vector3 orig_pos;
	
	bool isRandom;
	
	void Start () 
	{
		// Scales the volume set on the AudioSource by the voice and master volume options.
		GetComponent<AudioSource>().volume = (GetComponent<AudioSource>().volume * options_manager.voiceVolume) * options_manager.masterVolume;
		GameObject gm_obj = GameObject.Find("gamemode_manager");
		gm_manager = gm_obj ? gm_obj.GetComponent<gamemodes>() : null;
		rnd_manager = GameObject.Find("game_manager").GetComponent<round_behaviour>();
		if(gm_manager){
			if(gm_manager.isModBattle)
			{
				for(int i = 0; i < gm_manager.modifiers.Length; i++)
				{
					if(gm_manager.modifiers[i] == "PINSTRIPE")
					{
						isRandom = true;
					}
				}
			}
			// orig_pos is recorded only on this active path, and Reset moves the hazard back to
			// it.
			if(isRandom || (gm_manager.advActive && gm_manager.advItemType == 2))
			{
				orig_pos = transform.position;
				throw_timer = UnityEngine.Random.Range(7f, 11f);
				GetComponent<Projector>().enabled = false;
				GetComponent<SphereCollider>().enabled = false;
			}else
			{
				gameObject.SetActive(false);
			}
		}else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void Reset()
	{
		throw_timer = UnityEngine.Random.Range(7f, 11f);
		GetComponent<AudioSource>().Stop();
		seeking_active = false;
		shoot_active = false;
		seek_timer = 0;
		burnout_timer = 0;
		GetComponent<Projector>().enabled = false;
		GetComponent<SphereCollider>().enabled = false;
		transform.position = orig_pos;
	}
	
	void Update () 
	{
		if(!seeking_active && !shoot_active){
			if(throw_timer > 0f){
				throw_timer -= Time.deltaTime;
			}else{
				// Outside random mode only slots 1 and 2 are targeted; random mode picks any
				// filled slot from 1 to rnd_manager.players.
				if(!isRandom)
				{
					if(!gm_manager.isTeamBattle)
					{
						player_obj = rnd_manager.playerObjects[1];
					}else
					{
						//team battle
						if(UnityEngine.Random.Range(0,2) == 0){ //player 2
							player_obj = rnd_manager.playerObjects[1];
						}
						else{ //player 3
							player_obj = rnd_manager.playerObjects[2];
						}
					}
				}else
				{
					//RANDOM MODE
					List<int> players = new List<int>();
					for(int i = 1; i < (rnd_manager.players + 1); i++)
					{
						if(rnd_manager.playerObjects[i])players.Add(i);
					}
					int theIndex = players[UnityEngine.Random.Range(0,players.Count)];
					player_obj = rnd_manager.playerObjects[theIndex];
				}
				
				seeking_active = true;
				int index = UnityEngine.Random.Range(0, prep_sounds.Length);
				GetComponent<AudioSource>().clip = prep_sounds[index];
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().spatialBlend = 0f;
				GetComponent<AudioSource>().Play();
				seek_timer = 3f;
				GetComponent<Projector>().enabled = true;
			}
		}else if(seeking_active && !shoot_active)
		{
			// Moves at most 10 units per second on x and z and keeps its own height. If the target
			// object is gone, seeking ends early and shooting starts.
			if(seek_timer > 0f && player_obj){
				seek_timer -= Time.deltaTime;
				float step =  10f * Time.deltaTime;
				Vector3 newPos = new Vector3(player_obj.transform.position.x, transform.position.y, player_obj.transform.position.z);
				transform.position = Vector3.MoveTowards(transform.position, newPos, step);
			}else{
				GetComponent<SphereCollider>().enabled = true;
				seeking_active = false;
				shoot_active = true;
				burnout_timer = 2.5f;
				GetComponent<AudioSource>().clip = sound_shots;
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().spatialBlend = 0f;
				GetComponent<AudioSource>().Play();
			}
		}else if(shoot_active){
			if(burnout_timer > 0){
				burnout_timer -= Time.deltaTime;
			}else{
				GetComponent<AudioSource>().Stop();
				// player_hit was set during the shooting window and is cleared below for the next
				// cycle.
				if(player_hit)
				{
					int index = UnityEngine.Random.Range(0, done_yes_sounds.Length);
					GetComponent<AudioSource>().clip = done_yes_sounds[index];
				}else{
					int index = UnityEngine.Random.Range(0, done_no_sounds.Length);
					GetComponent<AudioSource>().clip = done_no_sounds[index];
				}
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().spatialBlend = 0f;
				GetComponent<AudioSource>().Play();
				GetComponent<Projector>().enabled = false;
				GetComponent<SphereCollider>().enabled = false;
				shoot_active = false;
				player_hit = false;
				throw_timer = UnityEngine.Random.Range(7f, 11f);
			}
		}
	}
	
	/// <summary>
	/// For each physics step a Player-tagged object stays inside the enabled trigger, DamagePlayer
	/// is called with 4 and the hazard's position. AI players are spared unless random mode is on.
	/// </summary>
	void OnTriggerStay(Collider col){
		GameObject obj;
		obj = col.gameObject;
		if(obj.tag == "Player")
		{
			if(!obj.GetComponent<arena_crate_controller>().isAI || isRandom)
			{
				obj.GetComponent<arena_crate_controller>().DamagePlayer(4, transform.position, false);
				player_hit = true;
			}
		}
	}
}
