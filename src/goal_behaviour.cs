/*
 * Represents one player's goal. Snd_Goal plays the goal sound, applies damage to the owner through
 * the round manager and blinks the goal light between its original colour and the owner's colour.
 * Activate_Barrier and Deactivate_Barrier switch the electric barrier, along with its looping
 * sound and the ribbon texture.
 */
using UnityEngine;

public class goal_behaviour : MonoBehaviour
{
	public int goal_owner;
	
	public GameObject goal_barrier;
	public GameObject goal_ribbon;
	public GameObject goal_light;
	public Texture goal_ribbon_tex_norm;
	public Texture goal_ribbon_tex_red;
	
	private Color orig_color;
	private Color target_color;
	private int blink_counter;
	
	private gamemodes gm;
	private round_manager_balls round_manager;
	
	private AudioSource aud;
	
	void Start ()
	{
		aud = GetComponent<AudioSource>();
		aud.volume = aud.volume * options_manager.sfxVolume * options_manager.masterVolume;
		
		if(goal_light)
		{
			// Gives this goal its own copy of the light material, so its blinking does not change
			// other goals.
			Material lightMat = new Material(goal_light.GetComponent<MeshRenderer>().material);
			orig_color = lightMat.GetColor("_EmissionColor"); 
			goal_light.GetComponent<MeshRenderer>().material = lightMat;
			
			target_color = options_manager.playerColors[goal_owner];
		}
		
		gm = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
		
		if(GameObject.Find("round_manager_balls"))
		{
			round_manager = GameObject.Find("round_manager_balls").GetComponent<round_manager_balls>();
		}
	}
	
	public void Snd_Goal (int damage)
	{
		aud.Play();
		
		// When the game mode's third item is active, the goal of player 2 (or of team 3 in team
		// battles) always gets -1 in place of the damage the ball passed in.
		if(gm && gm.advItemType == 3 && //1P/2P/AI is 3rd item
			(
				(goal_owner == 2 && !gm.isTeamBattle) ||
				(goal_owner == 3 && gm.isTeamBattle)
			)
		  )	//	player/team goal received wumpa -- damage them on goal
		{
			damage = -1;
		}
		
		//damage player on goal
		if(round_manager && round_manager.players >= goal_owner && round_manager.playerObjects[goal_owner])
		{
			round_manager.playerObjects[goal_owner].GetComponent<arena_balls_controller>().DamagePlayer(damage);
		}
		
		if(goal_light)
		{
			goal_light.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",target_color);
			InvokeRepeating("ToggleLight",0.2f,0.2f);
			if(blink_counter == 0)
			{
				// A count of 5 gives five ticks, 0.2 s apart: 4 original, 3 player colour, 2
				// original, 1 player colour, 0 original, and then the repeat is cancelled.
				blink_counter = 5;
			}
		}
	}
	
	void ToggleLight ()
	{
		blink_counter -= 1;
		if(blink_counter % 2 == 0)
		{
			goal_light.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",orig_color);
		}
		else
		{
			goal_light.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor",target_color);
		}
		
		if(blink_counter == 0)
		{
			CancelInvoke("ToggleLight");
		}
	}
	
	public void Activate_Barrier ()
	{
		goal_barrier.SetActive(true);
		goal_barrier.GetComponent<elec_behaviour>().StartSound();
		if(goal_ribbon)
		{
			goal_ribbon.GetComponent<MeshRenderer>().material.mainTexture = goal_ribbon_tex_red;
		}
	}
	
	public void Deactivate_Barrier ()
	{
		// Stops the repeating sound before the barrier is hidden, so the loop does not keep going.
		goal_barrier.GetComponent<elec_behaviour>().CancelInvoke("SoundLoop");
		goal_barrier.SetActive(false);
		if(goal_ribbon)
		{
			goal_ribbon.GetComponent<MeshRenderer>().material.mainTexture = goal_ribbon_tex_norm;
		}
	}
}
