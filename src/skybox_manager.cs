/*
 * Swaps the scene skybox for sb_extra when an adventure is active with item type 2 or 5; otherwise
 * the scene keeps its own skybox.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class skybox_manager : MonoBehaviour {
	GameObject manager;
	public Material sb_norm;
	public Material sb_extra;
	void Start () 
	{
		manager = GameObject.Find("gamemode_manager");
		if(manager && manager.GetComponent<gamemodes>().advActive)
		{
			if(manager.GetComponent<gamemodes>().advItemType == 2 || manager.GetComponent<gamemodes>().advItemType == 5)
			{
				RenderSettings.skybox = sb_extra;
			}
		}
	}
}
