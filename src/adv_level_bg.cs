using UnityEngine;

public class adv_level_bg : MonoBehaviour {
	
	public Sprite[] level_bg;
	int arena;
	
	// Use this for initialization
	void Start () { //Gets called early so it can't find script bound objects
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		GameObject gamemode = GameObject.Find("gamemode_manager");
		arena = gamemode.GetComponent<gamemodes>().arena;
		// arena indexes level_bg directly, so the array needs a sprite for every arena value.
		GetComponent<SpriteRenderer>().sprite = level_bg[arena];
	}
}
