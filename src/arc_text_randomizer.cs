/*
 * Each frame rewrites a Text, and for some content its Gradient colours, from game state chosen by
 * content_type: 0 shows the arena name or a masked mode hint, 1 the modifier list, 2 the skill
 * level and 3 the team setup. The arena and modifiers come from the arc_manager assigned in the
 * inspector. Everything else comes from the gamemodes object that Start looks up by name, which
 * must exist when Start runs. A content_type outside 0 to 3 leaves the text as it was.
 */
using UnityEngine;
using UnityEngine.UI;
public class arc_text_randomizer : MonoBehaviour
{
	public arc_manager game_manager;
    public gamemodes gm_manager;
	public int content_type;
	Text text;
	Gradient grad;
	// Use this for initialization
	void Start () {
		text = gameObject.GetComponent<Text> ();
		grad = gameObject.GetComponent<Gradient> ();
        gm_manager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
	}
	// Update is called once per frame
	void Update () {
		if (content_type == 0) {
			// Arena values of 0 or 1 get masked text in yellow-to-red. Any other value shows that
			// arena's name and colours from arena_info.
			int index = game_manager.arena;
			if (index <= 1){
				long lvl = gm_manager.arc_level;
				int index2;
				// Levels 1 and 10 never hint at a mode: level 1 shows ??? and level 10 shows ???
				// BOSS.
				if (lvl == 1 || lvl == 10) {
					if (lvl == 1)
						text.text = "???";
					else
						text.text = "??? BOSS";
					grad.topColor = Color.yellow;
					grad.bottomColor = Color.red;
				} else {
					bool blank = false;
					index2 = 0;
					// Other levels read row lvl - 2 of the chosen path's arrays, so level 5 reads
					// row 3. An arc_path of 0, 1 or 2 picks the left, center or right arrays. An
					// empty first modifier in that row means no mode is hinted.
					if (gm_manager.arc_path == 0) {
						if (gm_manager.arc_mods_left [lvl - 2, 0] != string.Empty)
							index2 = gm_manager.arc_pools_left [lvl - 2];
						else
							blank = true;
					} else if (gm_manager.arc_path == 1) {
						if (gm_manager.arc_mods_center [lvl - 2, 0] != string.Empty)
							index2 = gm_manager.arc_pools_center [lvl - 2];
						else
							blank = true;
					} else if (gm_manager.arc_path == 2) {
						if (gm_manager.arc_mods_right [lvl - 2, 0] != string.Empty)
							index2 = gm_manager.arc_pools_right [lvl - 2];
						else
							blank = true;
					}
					if (!blank) {
						text.text = "??? " + arena_info.gamemode_names_short [index2];
						grad.topColor = Color.yellow;
						grad.bottomColor = Color.red;
					} else {
						text.text = "???";
						grad.topColor = Color.yellow;
						grad.bottomColor = Color.red;
					}
				}
			} else {
				text.text = arena_info.name_by_build_index [game_manager.arena];
				grad.topColor = arena_info.color_top [game_manager.arena];
				grad.bottomColor = arena_info.color_bottom [game_manager.arena];
			}
		} else if (content_type == 1) {
			// Visible slots grow by one every 10 levels: 1 below level 11, 2 from level 11, and so
			// on up to 6 from level 51. They are laid out two per line, separated by a spaced
			// comma.
			long lvl = gm_manager.arc_level_real;
			if (lvl < 11) {
				// Only the first modifier is checked; when it is empty or null, every visible slot
				// shows ??? instead of each slot being checked on its own.
				if (game_manager.modifiers [0] == string.Empty || game_manager.modifiers [0] == null)
					text.text = "???";
				else
					text.text = game_manager.modifiers [0];
			} else if (lvl >= 11 && lvl < 21) {
				if (game_manager.modifiers [0] == string.Empty || game_manager.modifiers [0] == null)
					text.text = "??? , ???";
				else
					text.text = game_manager.modifiers [0] + " , " + game_manager.modifiers [1];
			} else if (lvl >= 21 && lvl < 31) {
				if (game_manager.modifiers [0] == string.Empty || game_manager.modifiers [0] == null)
					text.text = "??? , ???\n???";
				else
					text.text = game_manager.modifiers [0] + " , " + game_manager.modifiers [1] + "\n" + game_manager.modifiers [2];
			} else if (lvl >= 31 && lvl < 41) {
				if (game_manager.modifiers [0] == string.Empty || game_manager.modifiers [0] == null)
					text.text = "??? , ???\n??? , ???";
				else
					text.text = game_manager.modifiers [0] + " , " + game_manager.modifiers [1] + "\n" + game_manager.modifiers [2] + " , " + game_manager.modifiers [3];
			} else if (lvl >= 41 && lvl < 51) {
				if (game_manager.modifiers [0] == string.Empty || game_manager.modifiers [0] == null)
					text.text = "??? , ???\n??? , ???\n???";
				else
					text.text = game_manager.modifiers [0] + " , " + game_manager.modifiers [1] + "\n" + game_manager.modifiers [2] + " , " + game_manager.modifiers [3] + "\n" + game_manager.modifiers [4];
			} else {
				if (game_manager.modifiers [0] == string.Empty || game_manager.modifiers [0] == null)
					text.text = "??? , ???\n??? , ???\n??? , ???";
				else
					text.text = game_manager.modifiers [0] + " , " + game_manager.modifiers [1] + "\n" + game_manager.modifiers [2] + " , " + game_manager.modifiers [3] + "\n" + game_manager.modifiers [4] + " , " + game_manager.modifiers [5];
			}
		} else if (content_type == 2) {
			// Skill values outside -1 to 2 leave the previous text in place.
			if (gm_manager.skill == -1) {
				text.text = "???";
			} else if (gm_manager.skill == 0) {
				text.text = "EASY";
			} else if (gm_manager.skill == 1) {
				text.text = "MEDIUM";
			} else if (gm_manager.skill == 2) {
				text.text = "HARD";
			}
		} else if (content_type == 3) {
			// Modes 2 and 6 both read 2 PLAYERS, and values outside -1 to 6 leave the text
			// unchanged.
			if (gm_manager.arc_team_mode == -1) {
				text.text = "???";
			} else if (gm_manager.arc_team_mode == 0) {
				text.text = "4 PLAYERS";
			} else if (gm_manager.arc_team_mode == 1) {
				text.text = "3 PLAYERS";
			} else if (gm_manager.arc_team_mode == 2) {
				text.text = "2 PLAYERS";
			} else if (gm_manager.arc_team_mode == 3) {
				text.text = "2 VS 2";
			} else if (gm_manager.arc_team_mode == 4) {
				text.text = "2 VS 1";
			} else if (gm_manager.arc_team_mode == 5) {
				text.text = "1 PLAYER";
			} else if (gm_manager.arc_team_mode == 6) {
				text.text = "2 PLAYERS";
			}
		}
	}
}
