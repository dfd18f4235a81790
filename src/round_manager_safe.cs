/*
 * Holds per-character health and a grid of tiles, and resolves a tile being triggered by row and
 * column. Awake fills six health slots with the max and copies the gamemode manager's team list
 * into slots 1 to 5. Trigger_Tile looks the tile up with Find_Tile. Type 2 tiles count down their
 * flips before exploding, while type 3 tiles explode at once. An explosion damages players within
 * radius 9 and turns the tile back to type 0 through Change_Tile.
 */
using UnityEngine;

public class round_manager_safe : MonoBehaviour {

	// 0 = normal / dead space
	// 1 = fall hole
	// 2 = explosive hole
	// 3 = semi explosive hole

	// dynamic data
	public Pogo_Tile[] tiles;

	public GameObject explosion_red_prefab;
	public GameObject explosion_green_prefab;

	// player characters
	public int[] Character;
	public float[] Character_Health;

	public float Character_MaxHealth = 100.0f;

	public gamemodes gm_manager;

	void Awake() {
		gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();

		Character = new int[6];
		Character_Health = new float[6];
		for(int i = 0; i < Character.Length; i++) {
			Character_Health[i] = Character_MaxHealth;
			if(i > 0) {
				// Slot 0 stays 0 and slot i takes adv_team_1[i - 1], so that array needs at least
				// five entries.
				Character[i] = gm_manager.adv_team_1[i - 1];
			}
		}
	}

	void Start() {
	

	}
	
	void Update () {
		
	}

	/// <summary>
	/// Returns the index of the first tile matching row and col, or -1 when none does.
	/// </summary>
	public int Find_Tile(int row, int col) {

		for(int i = 0; i < tiles.Length; i++) {
			if(tiles[i].col == col && tiles[i].row == row) {
				return i;
			}
		}

		return (-1);

	}

	void Change_Tile(int row, int col, int type) {

		for(int i = 0; i < tiles.Length; i++) {
			// Unlike Find_Tile, this changes every matching tile, and it skips tiles that are
			// inaccessible or locked, so their type stays as it is.
			if(tiles[i].row == row && tiles[i].col == col && tiles[i].accessible && !tiles[i].locked) {
				tiles[i].owner = 0;
				tiles[i].renderer.material.color = Color.white;
				tiles[i].type = type;
			}
		}
	}

	public void Trigger_Tile(int row, int col) {

		int index = Find_Tile(row, col);
		if(index >= 0) {

			if(tiles[index].type == 2) {
				if(tiles[index].flips_left > 0) {
					tiles[index].flips_left--;
				} else {
					Instantiate(explosion_red_prefab, tiles[index].transform.position + Vector3.up * 2, Quaternion.identity);

					Collider[] hitColliders = Physics.OverlapSphere(tiles[index].transform.position, 9);
					for (int i = 0; i < hitColliders.Length; i++) {
						if (hitColliders[i].tag == "Player") {
							hitColliders[i].gameObject.GetComponent<arena_pogo_controller>().DamagePlayer(1, tiles[index].transform.position, false);
						}
					}

					tiles[index].obj.GetComponent<pogo_dynamic_tile>().Reset();
					Change_Tile(row, col, 0);
				}
			} else if(tiles[index].type == 3) {
				Instantiate(explosion_green_prefab, tiles[index].transform.position + Vector3.up * 2, Quaternion.identity);

				Collider[] hitColliders = Physics.OverlapSphere(tiles[index].transform.position, 9);
				for (int i = 0; i < hitColliders.Length; i++) {
					if (hitColliders[i].tag == "Player") {
						hitColliders[i].gameObject.GetComponent<arena_pogo_controller>().DamagePlayer(1, tiles[index].transform.position, false);
					}
				}

				tiles[index].obj.GetComponent<pogo_dynamic_tile>().Reset();
				Change_Tile(row, col, 0);
			}

		}

	}

}
