/*
 * Each frame, picks the material for one item marker from the state stored for the arena selected
 * in the warp room. The arena comes from wr_manager on "warp_room_manager", and the state comes
 * from gamemodes.items[arena, item] on "gamemode_manager", so both objects must exist in the
 * scene.
 */
using UnityEngine;

public class adv_item : MonoBehaviour {
	public Material obtainableMaterial;
	public Material lockedMaterial;
	public Material normMaterial;
	public Material silverMaterial;
	public Material goldMaterial;
	public int item;
	int arena;
	// Use this for initialization
	void Start () { //Gets called early so it can't find script bound objects
		
	}
	
	// Update is called once per frame
	void Update () {
		GameObject warp_manager = GameObject.Find("warp_room_manager");
		arena = warp_manager.GetComponent<wr_manager>().selected_arena;
		GameObject game_manager = GameObject.Find(("gamemode_manager"));
		int getitem = 0;
			getitem = game_manager.GetComponent<gamemodes>().items[arena,item];

		
		// Codes 1, 0, 3 and 4 select the obtainable, locked, silver and gold materials; any other
		// value, such as 2, falls back to normMaterial.
		if(getitem == 1){
			GetComponent<MeshRenderer>().material = obtainableMaterial;
		}else if(getitem == 0){
			GetComponent<MeshRenderer>().material = lockedMaterial;
		}else if(getitem == 3){
			GetComponent<MeshRenderer>().material = silverMaterial;
		}else if(getitem == 4){
			GetComponent<MeshRenderer>().material = goldMaterial;
		}else{
			GetComponent<MeshRenderer>().material = normMaterial;
		}
		
	}
}
