/*
 * Holds static lookup tables for the arenas: display names, mode names, two five-colour palettes,
 * per-arena icon banks, goal numbers, and the objective, control and item texts shown for each
 * arena. Most tables are parallel arrays indexed by the int value of the id enum. Row n in
 * medal_goals, relic_goals, gamemode_by_build_index and each text table describes the arena whose
 * id is n, so their order must track the enum's. GetIcon, the only method, reads the icon and
 * random_icons arrays, which this class declares but never fills, so they must be assigned before
 * the first call. The lists indexes_by_gamemode, indexes_bosses and indexes_adventure pick arenas
 * from the same enum, each in an order of its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so each array below is a single shared instance for the whole program.
/// An element replaced by one caller is seen by all others, and because no field is readonly, a
/// whole array can also be swapped out.
/// </summary>
public static class arena_info{

	/// <summary>
	/// Holds one bank per arena, read by GetIcon with arena_id as the index and through each bank's
	/// icons array of sprites. The field has no initializer, so it is null until assigned from
	/// outside this class, and any GetIcon call before then throws on its first access. For
	/// crate_jungle the bank's slots 0-3 hold low and high quality sprites, each as a normal then
	/// crystal pair. For warp_room the slot is chosen by the caller's warpRoom number.
	/// </summary>
	public static ArenaIconBank[] icon;

	/// <summary>
	/// GetIcon reads only entry 10 of this array, as its shared fallback sprite. The array must
	/// therefore hold at least eleven elements and be assigned before any fallback is taken;
	/// otherwise the call throws instead of returning a sprite.
	/// </summary>
	public static Sprite[] random_icons;

	// Fox color theme

	public static Color[] color_top = new Color[] {
		
		new Color(0.65f, 0.80f, 0.35f, 1f), // Uluru
		new Color(0.85f, 0.70f, 0.60f, 1f), // Metal Monopole
		new Color(0.35f, 0.80f, 0.50f, 1f), // Secret swamp
		new Color(0.35f, 0.75f, 0.85f, 1f), // Duel
		new Color(0.65f, 0.55f, 0.85f, 1f), // Havoc
	};

	/// <summary>
	/// Pairs with color_top by position: both hold five fully opaque colours in the order of their
	/// trailing labels. Adding an entry to one but not the other leaves the lengths unequal, so an
	/// index valid for one can overrun the other. Components use Unity's 0-1 range; for example,
	/// position 0 here is red 1, green 0.60, blue 0.
	/// </summary>
	public static Color[] color_bottom = new Color[] {
		
		new Color(1f, 0.60f, 0.00f, 1f), // Uluru
		new Color(0.85f, 0.15f, 0.00f, 1f), // Metal Monopole
		new Color(0.70f, 0.50f, 0.45f, 1f), // Secret swamp
		new Color(0.00f, 0.48f, 0.85f, 1f), // Duel
		new Color(1.00f, 0.33f, 1.00f, 1f), // Havoc
	};

	/// <summary>
	/// Picks a sprite by testing, in order, the jungle arena, the warp room, and then any other id,
	/// with isCrystal selecting the alternate sprite where a bank has one. All parameters have
	/// defaults, so GetIcon() asks for arena 0 in its normal form with warp slot 0. Only the warp
	/// room reads warpRoom, and isCrystal has no effect there. Every fallback lands on
	/// random_icons[10] or on a lower slot of the same bank, never on another arena's bank.
	/// </summary>
	public static Sprite GetIcon(int arena_id = 0, bool isCrystal = false, int warpRoom = 0){

		// The jungle bank is read as two pairs: slots 0 and 1 on the lower-quality path, slots 2
		// and 3 on the higher one, each pair ordered normal then crystal. These slots are indexed
		// with no length check, so the bank must reach the highest slot the chosen path asks for,
		// up to slot 3.
		if(arena_id == (int)id.crate_jungle){
			// Either test alone selects the low pair: a quality index below 2 (the first two
			// entries in the project's quality list) or a graphicsShaderLevel below 50. For
			// example, quality index 3 on a device reporting shader level 45 still takes the low
			// pair, because || needs only one side to be true.
			if(QualitySettings.GetQualityLevel() < 2 || SystemInfo.graphicsShaderLevel < 50){
				if(!isCrystal){
					// A UnityEngine.Object converts to false when the reference is null or the
					// object has been destroyed. A missing or destroyed sprite in slot 0 therefore
					// falls through to random_icons[10] instead of being returned.
					if(icon[arena_id].icons[0]){
						return icon[arena_id].icons[0];
					}
					else return random_icons[10];
				}
				else{
					// When slot 1 tests false, a crystal request gets slot 0, the normal low
					// sprite, and that sprite is returned as stored, without the truth test used
					// above. Example: arena 3 at quality index 1, isCrystal true, slot 1 null,
					// returns slot 0.
					if(icon[arena_id].icons[1]){
						return icon[arena_id].icons[1];
					}
					else return icon[arena_id].icons[0];
				}
			}
			else{
				// The high pair mirrors the low pair two slots up: slot 2 for the normal sprite,
				// falling back to random_icons[10] when slot 2 tests false.
				if(!isCrystal){
					if(icon[arena_id].icons[2]){
						return icon[arena_id].icons[2];
					}
					else return random_icons[10];
				}
				else{
					// On the high path a crystal request prefers slot 3 and otherwise returns slot
					// 2 as stored. A bank whose slot 3 holds null therefore shows the normal high
					// sprite for both forms.
					if(icon[arena_id].icons[3]){
						return icon[arena_id].icons[3];
					}
					else return icon[arena_id].icons[2];
				}
			}
		}
		else if(arena_id == (int)id.warp_room){
			// warpRoom picks the slot directly, with no comparison against icons.Length, so
			// callers must pass a number inside this bank. A slot that tests false (null or
			// destroyed) yields random_icons[10].
			if(icon[arena_id].icons[warpRoom]){
				return icon[arena_id].icons[warpRoom];
			}
			else return random_icons[10];
		}
		else if(!isCrystal){
			// This branch checks icon.Length, so a normal request for an arena id past the
			// bank returns the fallback. The crystal branch below checks it the same way.
			if(icon.Length > arena_id && icon[arena_id].icons.Length > 0){
				// Here the length check decides, not a truth test on the sprite: whenever slot 0
				// exists it is returned as stored. If the check fails, control leaves the if and
				// reaches the final return at the bottom of the method.
				return icon[arena_id].icons[0];
			}
		}
		else{
			// Crystal requests try slot 1, then slot 0, then the shared fallback, each step
			// needing enough slots in the bank. Example: arena 7 with a one-sprite bank fails
			// icons.Length > 1, passes icons.Length > 0, and returns slot 0.
			if(icon.Length > arena_id && icon[arena_id].icons.Length > 1){
				return icon[arena_id].icons[1];
			}
			else if(icon.Length > arena_id && icon[arena_id].icons.Length > 0){
				return icon[arena_id].icons[0];
			}
			else return random_icons[10];
		}
		// Reached only when the non-crystal check fails, since the jungle, warp and crystal
		// branches return on every path. For example, arena 12 with icon.Length 10 has no bank and
		// gets random_icons[10].
		return random_icons[10];
	}

	public static string[] item_names = new string[]{
		"TROPHY",
		"GEM",
		"CRYSTAL",
		"MEDALLION",
		"RELIC",
	};

	/// <summary>
	/// Ten long mode titles whose positions line up with the explicit values in gamemode_id: crate
	/// 0 is CRATE CRUSH, medieval 4 is MEDIEVAL RUSH, rave 5 is BASE RAVE, boss 9 is BOSS. Position
	/// 8 has no gamemode_id member. Valid indexes run 0-9, so gamemode_id.random (10) falls outside
	/// them.
	/// </summary>
	public static string[] gamemode_names = new string[]{ // Long
		"CRATE CRUSH",
		"POLAR PUSH",
		"POGO PAINT",
		"BALLISTIX",
		"MEDIEVAL RUSH",
		"BASE RAVE",
		"TANK WARS",
		"LOOP DASH",
		"???",
		"BOSS",
	};

	/// <summary>
	/// Short forms in the same ten positions as gamemode_names, so the two arrays must be edited
	/// together. For example, value 3 (balls) gives BALLISTIX in the long list and BALLS here.
	/// </summary>
	public static string[] gamemode_names_short = new string[]{ // Short
		"BASH",
		"POLAR",
		"POGO",
		"BALLS",
		"MEDIEVAL",
		"JAM",
		"TANK",
		"DASH",
		"???",
		"BOSS",
	};

	/// <summary>
	/// Display names in id enum order: position n names the arena whose id value is n, e.g. 17
	/// (polar_polar) is POLAR PANIC and 43 (tank_duel) is DUEL FOX. It holds 69 entries (0 to 68),
	/// while the enum stops at boss_q (51), so positions 52-68 have no enum member.
	/// </summary>
	public static string[] name_by_build_index = new string[]{
		//0-9
		"MAIN HUB",
		"LOADING SCREEN",
		"SPACE BASH",
		"JUNGLE BASH",
		"SNOW BASH",
		"FACTORY BASH",
		"ASH BASH",
		"CRASHBALL",
		"BEACH BALL",
		"N. BALLISM",

		// 10-19
		"SEWER BALL",
		"PAPU PUMMEL",
		"OXIDE RIDE",
		"ROOFTOP BALL",
		"RING DING",
		"MALLET MASH",
		"WARP STAGE",
		"POLAR PANIC",
		"TILT PANIC",
		"MELT PANIC",

		//20-29
		"BLIZZARD PANIC",
		"EVIL PANIC",
		"BEARMINATOR RISE",
		"POGO-A-GOGO",
		"EL POGO LOCO",
		"POGO PADLOCK",
		"COUNTER POGO",
		"POGO BLACKOUT",
		"ARCADE HUB",
		"TIKI JAM",

		// 30-35
		"CARNIVAL JAM",
		"SPACE JAM",
		"JAM N. TRANCE",
		"DISCO JAM",
		"VISCOUNT BOUT",
		"DRAGON DROP",

		// 36-40
		"JOUST DESSERTS",
		"FIGHT KNIGHT",
		"???",
		"BASH ROYALE",
		"DESERT FOX",

		// 41-45
		"METAL FOX",
		"SWAMP FOX",
		"DUEL FOX",
		"TANK 5",
		"KOMODO SIEGE",
		
		// 46-50
		"DOT DASH",
		"TOXIC DASH",
		"SPLASH DASH",
		"FENOMENAL DASH",
		"DASH 5",

		// 51-55
		"LAST 1",
		"LAST 2",
		"LAST 3",
		"LAST 4",
		"LAST 5",

		// 56-60
		"WUMPA ISLANDS",
		"OXIDE STATION",
		"ICEBERG LAIR",
		"MOTORWORLD",
		"TOWER OF TERROR",

		//61-64
		"DRAIN BASH",
		"MANIC PANIC",
		"POGO PAINTER",
		"SKY BALLS",

		"JUNGLE FOX",
		"DANTE'S DASH",
		"KEG KABOOM",
		"TIE BREAKER",
	};

	/// <summary>
	/// Values are implicit, starting at 0 for main_menu and rising by one per member. This class
	/// casts them to int as row indexes into its parallel tables. Inserting, removing or reordering
	/// a member renumbers every later one and moves it onto another arena's row in every table.
	/// Only members added after boss_q keep the existing rows aligned.
	/// </summary>
	public enum id {
		main_menu,
		loadscreen,
		crate_space, // 2
		/// <summary>
		/// Value 3. GetIcon gives this arena its quality-dependent four-slot icon handling. Both
		/// indexes_adventure and the first row of indexes_by_gamemode list it ahead of crate_space
		/// (2).
		/// </summary>
		crate_jungle, // 3
		crate_snow, // 4
		crate_factory, // 5
		crate_ash, // 6

		balls_crash, // 7
		balls_beach, // 8
		balls_ngin, // 9
		balls_sewer, // 10
		boss_papu, // 11

		boss_oxide, // 12
		balls_roof,
		ring_ding,
		mallet_mash,
		/// <summary>
		/// Value 16. GetIcon reads its icon slot from the warpRoom argument, and its rows in the
		/// goal, objective and text tables hold zeros or empty strings.
		/// </summary>
		warp_room,

		polar_polar, // 17
		polar_tilt,
		polar_melt,
		polar_wind,
		polar_evil,

		boss_bearminator, // 22
		pogo_gogo,
		pogo_epl,
		pogo_padlock,
		pogo_counter,

		pogo_5, // 27
		/// <summary>
		/// Value 28. Left out of indexes_adventure; its rows in the goal, objective and text tables
		/// hold zeros or empty strings, like main_menu, loadscreen and warp_room.
		/// </summary>
		arcade_hub,
		rave_1, // 29
		rave_carnival,
		rave_space,

		rave_ntrance,
		rave_disco,
		boss_viscount, // 34
		dragon_drop,
		joust_cause,

		fight_knight, 
		/// <summary>
		/// Value 38. Its name entry is ??? and its rows in the goal, objective and text tables are
		/// zeros or empty strings.
		/// </summary>
		cs_flashback,
		/// <summary>
		/// Value 39, the last id with a row in medal_goals, relic_goals, gamemode_by_build_index
		/// and the objective and text tables, all of which hold 40 rows (0-39).
		/// </summary>
		bash_royale,
		/// <summary>
		/// This value, 40, and every later member fall outside the 0-39 range of those 40-row
		/// tables. Among the tables here, only name_by_build_index has entries this far.
		/// </summary>
		tank_desert,
		tank_metal,

		tank_swamp, // 42
		tank_duel,
		tank_5,
		boss_komodo,
		dash_dot,

		dash_toxic,
		dash_splash,
		dash_fenomena,
		dash_5,
		boss_q,
	}

	/// <summary>
	/// Mixes explicit and implicit values. crate through balls take 0-3 implicitly. medieval and
	/// rave are set to 4 and 5, although declared in the opposite order. tank is 6, dash takes 7
	/// from the member before it, boss is 9, and random takes 10. No member has the value 8, the
	/// position that reads ??? in the mode name arrays.
	/// </summary>
	public enum gamemode_id {
		crate,
		polar,
		pogo,
		balls,
		rave = 5,
		medieval = 4,
		tank = 6,
		/// <summary>
		/// An implicit value is one more than the member declared just above it, tank = 6. Moving
		/// dash elsewhere in the list, or giving tank another value, changes its value.
		/// </summary>
		dash,
		boss = 9,

		random,

	}

	//[Row][Gold, Platinum, Diamond]
	//balls percentages
	public static int[,] medal_goals = new int[,]{
		{0, 0, 0}, // Main hub (null)
		{0, 0, 0}, // Loading (null)

		//Crate Bash
		{5, 10, 15}, // Space bash
		{4, 6, 9}, // Jungle Bash
		{4, 7, 10}, // Snow Bash
		{5, 11, 16}, // Factory Bash
		{5, 9, 14}, // Ash Bash

		//Crash Ball
		{10, 20, 25}, // Crash Ball
		{15, 20, 30}, // Beach Ball
		{15, 25, 35}, // N.Ballism
		{20, 30, 40}, // Sewer Ball
		{4, 6, 10}, // Papu Pummel

		{15, 20, 25}, // Oxide Ride
		{15, 20, 30}, // Rooftop Ball
		{15, 20, 30}, // Ring Ding
		{80, 100, 110}, // Mallet Mash
		{0, 0, 0}, // Warp room (null)

		//Polar Panic
		{5, 8, 10}, // Polar Panic
		{6, 9, 12}, // Tilt Panic
		{6, 10, 14}, // Melt Panic
		{8, 12, 15}, // Blizzard Panic
		{9, 12, 16}, // Evil Panic

		{8, 10, 12}, // Beaminator rise (6 per boss)

		// Pogo Paint
		{85, 100, 110}, // Pogo A Gogo
		{70, 90, 100}, // El Pogo Loco
		{80, 95, 105}, // Pogo Padlock
		{90, 105, 120}, // Counter Pogo
		{75, 90, 100}, // Pogo Blackout
		{0, 0, 0}, //Arcade hub (null)
		{75, 90, 100}, // Tiki Jam
		{75, 90, 100}, // Carnival Jam
		{75, 90, 100}, // Space Jam
		{75, 90, 100}, // Jam n Trance
		{75, 90, 100}, // Disco Jam
		{75, 90, 100}, // Viscount Bout

		// Ballistix
		{20, 25, 30}, // Dragon Drop
		{80, 95, 110}, // Joust Desserts
		{20, 25, 30}, // Fight Knight
		{0, 0, 0}, // Cutscene (null)
		{0, 0, 0}, // Bash Royale (null)
	};

	//crates amount
	public static float[,] relic_goals = new float[,]{
		{0, 0, 0}, // Main hub (null)
		{0, 0, 0}, // Loading (null)

		//Crate Bash
		{25, 20, 15}, // Space bash
		{30, 25, 20}, // Jungle Bash
		{25, 20, 15}, // Snow Bash
		{20, 15, 10}, // Factory Bash
		{25, 20, 15}, // Ash Bash

		//Crash Ball
		{100, 80, 60}, // Crash Ball
		{120, 100, 80}, // Beach Ball
		{110, 90, 70}, // N.Ballism
		{100, 80, 60}, // Sewer Ball
		{45, 35, 25}, // Papu Pummel

		{100, 75, 50}, // Oxide Ride
		{90, 75, 60}, // Rooftop Ball
		{75, 60, 45}, // Ring Ding
		{90, 70, 50}, // Mallet Mash
		{0, 0, 0}, // Warp room (null)

		//Polar Panic
		{30, 20, 15}, // Polar Panic
		{25, 15, 10}, // Tilt Panic
		{25, 17, 12}, // Melt Panic
		{25, 15, 10}, // Blizzard Panic
		{25, 15, 10}, // Evil Panic

		{150, 135, 120}, // Beaminator rise (ok)

		// Pogo Paint
		{45, 40, 30}, // Pogo A Gogo
		{55, 45, 35}, // El Pogo Loco
		{70, 55, 45}, // Pogo Padlock
		{50, 40, 35}, // Counter Pogo
		{60, 50, 40}, // Pogo Blackout
		{0, 0, 0}, // Arcade hub (null)
		{60, 50, 40}, // Tiki Jam
		{60, 50, 40}, // Carnival Jam
		{60, 50, 40}, // Space Jam
		{60, 50, 40}, // Jam n Trance
		{60, 50, 40}, // Disco Jam
		{60, 50, 40}, // Viscount Bout

		// Ballistix
		{50, 45, 40}, // Dragon Drop
		{60, 55, 45}, // Joust Desserts
		{80, 70, 50}, // Fight Knight
		{0, 0, 0}, // Cutscene (null)
		{0, 0, 0}, // Bash Royale (null)
	};

	/// <summary>
	/// A rectangular 5 by 5 grid of arena ids, so every row must list exactly five ids or the
	/// initializer does not compile. Rows 0-3 follow gamemode_id crate, polar, pogo and balls
	/// (values 0-3). Row 4 gathers ring_ding, dragon_drop, mallet_mash, joust_cause and
	/// fight_knight. For example, [1,2] is polar_melt, id 19.
	/// </summary>
	public static int[,] indexes_by_gamemode = new int[,]{
		{(int)id.crate_jungle, (int)id.crate_space, (int)id.crate_snow, (int)id.crate_factory, (int)id.crate_ash}, // x, x, x, x, len = 5
		{(int)id.polar_polar, (int)id.polar_tilt, (int)id.polar_melt, (int)id.polar_wind, (int)id.polar_evil}, // x, x, x, x, len = 5
		{(int)id.pogo_gogo, (int)id.pogo_epl, (int)id.pogo_padlock, (int)id.pogo_counter, (int)id.pogo_5}, // x, x, x, x, len = 5
		{(int)id.balls_crash, (int)id.balls_beach, (int)id.balls_ngin, (int)id.balls_sewer, (int)id.balls_roof}, // x, x, x, x, len = 5
		{(int)id.ring_ding, (int)id.dragon_drop, (int)id.mallet_mash, (int)id.joust_cause, (int)id.fight_knight}, // x, x, x, x, len = 5
	};

	/// <summary>
	/// Four boss arena ids with values 11, 12, 22 and 34. Each also appears in indexes_adventure,
	/// at positions 9, 10, 19 and 30.
	/// </summary>
	public static int[] indexes_bosses = new int[]{
		(int)id.boss_papu, // Intro Boss (to unlock other arenas)
		(int)id.boss_oxide, // Boss 1
		(int)id.boss_bearminator, // Boss 2
		(int)id.boss_viscount, // Boss 3 (Game modes minigame)
	};

	/// <summary>
	/// An ordered list of 34 arena ids (positions 0-33). It follows enum order except that
	/// crate_jungle (3) comes before crate_space (2). It leaves out main_menu, loadscreen,
	/// warp_room, arcade_hub and every id from cs_flashback (38) on, so position and id differ.
	/// Position 14 holds polar_polar (17), three ahead, because three skipped ids come earlier;
	/// after arcade_hub the gap grows to four, e.g. position 25 is rave_1 (29).
	/// </summary>
	public static int[] indexes_adventure = new int[]{
		(int)id.crate_jungle, //0
		(int)id.crate_space, //1
		(int)id.crate_snow, //2
		(int)id.crate_factory, //3
		(int)id.crate_ash, //4
		(int)id.balls_crash, //5
		(int)id.balls_beach, //6
		(int)id.balls_ngin, //7
		(int)id.balls_sewer, //8
		(int)id.boss_papu, //9
		(int)id.boss_oxide, //10
		(int)id.balls_roof, //11
		(int)id.ring_ding, //12
		(int)id.mallet_mash, //13
		(int)id.polar_polar, //14
		(int)id.polar_tilt, //15
		(int)id.polar_melt, //16
		(int)id.polar_wind, //17
		(int)id.polar_evil, //18
		(int)id.boss_bearminator, //19
		(int)id.pogo_gogo, //20
		(int)id.pogo_epl, //21
		(int)id.pogo_padlock, //22
		(int)id.pogo_counter, //23
		(int)id.pogo_5, //24
		(int)id.rave_1, //25
		(int)id.rave_carnival, //26
		(int)id.rave_space, //27
		(int)id.rave_ntrance, //28
		(int)id.rave_disco, //29
		(int)id.boss_viscount, //30
		(int)id.dragon_drop, //31
		(int)id.joust_cause, //32
		(int)id.fight_knight, //33
	};

	//[World][Rank]
	//World is the sum of all worlds below the currently at, so that tank starts from 5
	//(less requirement for lower scores in full completions)
	public static int[,] adv_requirements = new int[,]{
		// Null world
		{4, 0, 0, 0, 0},

		// Crate world
		{9, 4, 0, 0, 0},

		// Polar world
		{14, 10, 4, 0, 0},

		// Pogo world
		{18, 12, 9, 6, 0},

		// Ballistix world
		{24, 15, 12, 10, 7},

		{50, 50, 50, 50, 50},
	};

	/// <summary>
	/// Mode keys per arena id, in the same 40-row order as the goal and objective tables. It uses
	/// nine distinct lowercase keys rather than gamemode_id values. The keys follow the arena, not
	/// the group labels: papu (11) and warp_room (16) are crate, bearminator (22) is polar,
	/// viscount (34) is rave, fight_knight (37) is mallet, and bash_royale (39) is crate.
	/// </summary>
	public static string[] gamemode_by_build_index = new string[]{
		//0-9
		"", //Main hub (doesn't have any)
		"", // Loading screen (no game mode)
		"crate", // Space bash
		"crate", // Jungle Bash
		"crate", // Snow Bash
		"crate", // Factory Bash
		"crate", // Ash Bash
		"balls", // Crash Ball
		"balls", // Beach Ball
		"balls", // N.Ballism
		"balls", // Sewer Ball
		"crate", // Papu Pummel

		"balls", // Oxide Ride
		"balls", // Rooftop Ball
		"ring", // Ring Ding
		"mallet", // Mallet Mash
		"crate", // Warp room
		"polar", // Polar Panic
		"polar", // Tilt Panic
		"polar", // Melt Panic
		"polar", // Blizzard Panic
		"polar", // Evil Panic

		"polar", // Beaminator rise
		"pogo", // Pogo A Gogo
		"pogo", // El Pogo Loco
		"pogo", // Pogo Padlock
		"pogo", // Counter Pogo
		"pogo", // Pogo Blackout
		"", // Arcade hub (no game mode)
		"rave", // Tiki Jam
		"rave", // Carnival Jam
		"rave", // Space Jam

		"rave", // Jam n Trance
		"rave", // Disco Jam
		"rave", // Viscount Bout
		"dragon", // Dragon Drop
		"dragon", // Joust Desserts
		"mallet", // Fight Knight

		"cutscene", // Cutscene (no gamemode)
		"crate", // Bash Royale
	};



	// New line to seperate the information from the title
	public static string[] Objective_General = new string[]{
		// Main hub (modes to be shown)
		"",
		// Loading screen (modes to be shown)
		"",

		// Crate Bash
		"Explosive crates destroy the floor\nBe careful not to fall\n\nWin by being the last player standing or having the most health when time runs out",
		"Attack your opponents using crates\n\nWin by being the last player standing or having the most health when time runs out",
		"Watch your step on the ice\nAvoid waking the penguin\n\nWin by being the last player standing or having the most health when time runs out",
		"Stay clear of the middle shaft to not fall in\n\nWin by being the last player standing or having the most health when time runs out",
		"Some crates are covered in ash\nCheck them while nearby\n\nWin by being the last player standing or having the most health when time runs out",

		// Crash Ball
		"Use your ship to deflect the balls away from your goal\n\nWin by being the last player standing or having the most health when time runs out",
		"Use your ship to deflect the balls away from your goal\n\nWin by being the last player standing or having the most health when time runs out",
		"Use your ship to deflect the balls away from your goal\nBeware of N.Gin attacks\n\nWin by being the last player standing or having the most health when time runs out",
		"Use your ship to deflect the balls away from your goal\nEels will sometimes take away the kick\n\nWin by being the last player standing or having the most health when time runs out",
		// Intro 1v1s
		"\n\nDEFEAT PAPU PAPU\n\nAND HIS MINIONS",
		"\n\nCHASE AND DEFEAT OXIDE",

		"Use your ship to deflect the balls away from your goal\n\nWin by being the last player standing or having the most health when time runs out",
		"Burst your own balloons to score jump to burst balloons\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Slam the mushrooms with your mallet to score points\nScore more points when the mushroom is shaking\n\nWin by being the first player to zero score or having the least score when time runs out",

		"",
		// Polar Panic
		"Push others off\n\nWin by being the last player standing before time runs out",
		"Watch out for the tilting arena\n\nWin by being the last player standing before time runs out",
		"Watch out for the shrinking arena\n\nWin by being the last player standing before time runs out",
		"Watch out for the strong winds\n\nWin by being the last player standing before time runs out",
		"Watch out for Uka's attacks\n\nWin by being the last player standing before time runs out",

		// Boss
		"\n\nDEFEAT THE BEARMINATOR",

		"Paint the floor by bouncing around\nEncircle areas with your color to fill in the center and add the tiles to your score\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Break Score Crates to turn your tiles into points\nEncircle areas with your color to fill in the center\nBeware of Ripper Roo's antics\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Do not land on a tile of your color or else you will lose all of your tiles\nBreak Score Crates to turn your tiles into points\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Score by landing on tiles painted other players' color\nOr break Score Crates to turn your tiles into points\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Some tiles will become unusable during blackouts\nBreak Score Crates to turn your tiles into points\n\nWin by being the first player to zero score or having the least score when time runs out",

		"",
		"Dance on the lit up tiles to score points\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Dance on the lit up tiles to score points\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Dance on the lit up tiles to score points\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Dance on the lit up tiles to score points\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Dance on the lit up tiles to score points\n\nWin by being the first player to zero score or having the least score when time runs out",

		// Boss
		"\n\nBEAT THE VISCOUNT AT HIS OWN GAME",

		"Score by hitting the target with a jewel\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Charge at mannequins to score points\nScore more points by attacking multiple targets in a row\n\nWin by being the first player to zero score or having the least score when time runs out",
		"Swing your sword at your opponents to score\nBlock using your shield\nDon't miss swings for a score multiplier\n\nWin by being the first player to zero score or having the least score when time runs out",

		// Cutscene
		"",
		"Defeat all 99 opponents before time runs out to win",
	};

	/// <summary>
	/// Per-arena objective strings in 40 rows, matching the General, Crystal, Medal and Relic
	/// objective tables, so a row moved in one must move in all of them. Most strings start with a
	/// newline and break their sentences with \n into short lines. Boss rows 11, 12, 22 and 34
	/// carry a two-line DEFEAT THE STRONGER text instead of the round rule.
	/// </summary>
	public static string[] Objective_Gem = new string[]{
		// Main hub
		"",
		// Loading screen (modes to be shown)
		"",
	
		// Crate Bash
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",

		// Crash Ball
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",

		// Intro 1v1s
		"\nDEFEAT THE STRONGER\nPAPU PAPU",
		"\nDEFEAT THE STRONGER\nOXIDE",

		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",

		"",
		// Polar Panic
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the last\nplayer standing\nbefore time runs out",

		"\nDEFEAT THE STRONGER\nBEARMINATOR",

		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",

		"",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",

		// Boss
		"\nDEFEAT THE STRONGER\nVISCOUNT",

		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nWIN 2 ROUNDS IN A ROW\nAGAINST TOUGHER OPPONENTS\n\nWin by being the first player\nto zero score\nbefore time runs out",

		// Cutscene
		"",
		"",
	};

	// In the going for a high score mode, the icon already shows it so you don't need to write "for a high score"
	public static string[] Objective_Crystal = new string[]{
		// Main hub (modes to be shown)
		"",
		// Loading screen (modes to be shown)
		"",

		// Crate Bash
		"\nWIN WITHOUT THE ABILITY TO PICK UP CRATES OR ALT-ATTACK\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nAVOID THE IDOL'S WRATH\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nWIN WITH SLIPPIER ICE\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nBEWARE OF PINSTRIPE'S ATTACKS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nAVOID GETTING HURT BY EXPLOSIVES\n\nWin by being the last\nplayer standing\nbefore time runs out",

		// Crash Ball
		"\nBALLS WILL CONSTANTLY ENTER THE ARENA\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nYOUR OPPONENTS WILL HAVE TEMPORARY SHIELDS\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nBEWARE, N-GIN WILL ONLY ATTACK YOUR GOAL\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nONLY YOUR KICK WILL BE RESTRICTED\n\nWin by being the last\nplayer standing\nbefore time runs out",

		// Intro 1v1s
		"\nREMATCH AGAINST PAPU PAPU",
		"\nREMATCH AGAINST OXIDE",

		"\nFIRE BALLS INFINITELY WITHOUT THE KICK\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nTHE CLOCK WILL RUN FASTER\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nMUSHROOMS LAST SHORTER\n\nWin by being the first player\nto zero score\nbefore time runs out",

		"",

		// Polar 
		"\nAVOID ROK-KO'S WRATH\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nAVOID WA-WA'S WRATH\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nAVOID PY-RO'S WRATH\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nAVOID LO-LO'S WRATH\n\nWin by being the last\nplayer standing\nbefore time runs out",
		"\nAVOID UKA UKA'S WRATH\n\nWin by being the last\nplayer standing\nbefore time runs out",

		// Boss

		"\nREMATCH AGAINST THE BEARMINATOR",

		"\nSCORE CONTEST\n\nWin by having gotten the most score in one go\nonce time runs out",
		"\nAVOID RIPPER ROO'S EXPLOSIVES\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nYOU WON'T BE ABLE TO PAINT TILES\nSTEAL THEM FROM OTHERS INSTEAD!\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nPAINT ON EVERY UNIQUE STEP\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"\nBLACKOUT TILES CANNOT BE STEPPED ON\n\nWin by being the first player\nto zero score\nbefore time runs out",

		"",

		"TBD\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"TBD\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"TBD\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"TBD\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"TBD\n\nWin by being the first player\nto zero score\nbefore time runs out",

		// Boss Viscount
		"\nREMATCH AGAINST THE VISCOUNT",

		"YOU CAN ONLY SCORE FROM INSIDE THE FLASHING ZONE\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"YOU CAN ONLY SCORE BY ATTACKING TARGETS IN A ROW\n\nWin by being the first player\nto zero score\nbefore time runs out",
		"YOU WON'T HAVE A SHIELD\n\nWin by being the first player\nto zero score\nbefore time runs out",

		// Cutscene
		"",
		"",
	};

	// In the going for a high score mode, they were added after the below sentences as additions
	public static string[] Objective_Medal = new string[]{
		// Main hub
		"",
		// Loading screen (modes to be shown)
		"",
	
		// Crate Bash
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",

		// Crash Ball
		"\nSURVIVE WHILE SCORING BALLS INTO THE ENEMY GOAL",
		"\nSURVIVE WHILE SCORING BALLS INTO THE ENEMY GOAL",
		"\nSURVIVE WHILE SCORING BALLS INTO THE ENEMY GOAL",
		"\nSURVIVE WHILE SCORING BALLS INTO THE ENEMY GOAL",
		
		// Boss
		"\nSURVIVE WHILE DAMAGING THE BOSS AS MUCH AS YOU CAN",

		"\nSURVIVE WHILE DAMAGING THE BOSS AS MUCH AS YOU CAN",
		"\nSURVIVE WHILE SCORING BALLS INTO THE ENEMY GOAL",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",

		"",
		// Polar Panic
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",
		"\nSURVIVE WHILE DEFEATING AS MANY OPPONENTS AS YOU CAN",

		// Boss
		"\nSURVIVE WHILE DAMAGING THE BOSS AS MUCH AS YOU CAN",

		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",

		"",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",

		// Boss Viscount
		"\nSURVIVE WHILE DAMAGING THE BOSS AS MUCH AS YOU CAN",

		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",
		"\nSCORE AS MUCH AS YOU CAN BEFORE TIME RUNS OUT",

		// Cutscene
		"",
		"",
	};

	// In the win whilst rushing mode, it's implicit that the medal shows for winning whilst rushing so you don't need to write "for winning whilst rushing"
	public static string[] Objective_Relic = new string[]{
		// Main hub
		"",
		// Loading screen (modes to be shown)
		"",

		// Crate Bash
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",

		// Crash Ball
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by scoring with yellow balls",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by scoring with yellow balls",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by scoring with yellow balls",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by scoring with yellow balls",
		// Boss 
		"\nWIN AS FAST AS YOU CAN WITHOUT FAILING\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN WITHOUT FAILING\n\nFreeze the timer by scoring with yellow balls",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by scoring with yellow balls",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by popping the special balloons",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by slamming golden mushrooms",

		"",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by gaining powerups",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by gaining powerups",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by gaining powerups",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by gaining powerups",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by gaining powerups",

		// Boss
		"\nWIN AS FAST AS YOU CAN WITHOUT FAILING\n\nFreeze the timer by defeating robots",
		
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",

		"",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",

		// Boss Viscount
		"\nWIN AS FAST AS YOU CAN WITHOUT FAILING\n\nFreeze the timer by stepping on yellow tiles",

		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by scoring high",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by hitting gold mannequins",
		"\nWIN AS FAST AS YOU CAN\n\nFreeze the timer by breaking time crates",

		// Cutscene
		"",
		"",
	};

	/// <summary>
	/// Controls text per arena id, in the same 40-row order. Button names appear as colon tokens
	/// such as :x: and :square:, which this class stores as plain text, while \n and leading spaces
	/// lay out the lines. Row 34 (boss_viscount) is ???, rows 0, 1, 16, 28 and 38 are empty, and
	/// bash_royale (39) repeats the crate controls of rows 2-6.
	/// </summary>
	public static string[] Text_Controls = new string[]{
		// Main hub
		"",
		// Loading screen (no instructions)
		"",

		// Crate Bash
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",

		// Crash Ball
		"DPad - Move your ship\nL1/R1 - Hold to slow down\n\n:square: Give the balls\n     an extra kick\n:triangle: Taunt",
		"DPad - Move your ship\nL1/R1 - Hold to slow down\n\n:square: Give the balls\n     an extra kick\n:triangle: Taunt\n:x: Hold to attract balls\n    Release to fire attracted balls",
		"DPad - Move your ship\nL1/R1 - Hold to slow down\n\n:square: Give the balls\n     an extra kick\n:triangle: Taunt",
		"DPad - Move your ship\nL1/R1 - Hold to slow down\n\n:square: Give the balls\n     an extra kick\n:triangle: Taunt",

		// Intro 1v1s
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",

		"DPad - Move your ship\nL1/R1 - Hold to slow down\n\n:square: Give the balls\n     an extra kick\n:triangle: Taunt",
		"DPad - Move your ship\nL1/R1 - Hold to slow down\n\n:square: Give the balls\n     an extra kick\n:triangle: Taunt\n\n:circle: Fire balls from your ship",
		":x: Jump\n\n:square: Attack\n\n:triangle: Taunt",
		
		":x: Jump\n\n:square: Attack\n      Hold to generate a shock wave\n\n:triangle: Taunt",

		"",
		// Polar Panic
		":x: Jump\n\n:square: Attack, Recover\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack, Recover\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack, Recover\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack, Recover\n\n:triangle: Taunt",
		":x: Jump\n\n:square: Attack, Recover\n\n:triangle: Taunt",

		// Boss
		":x: Jump\n\n:square: Attack, Recover\n\n:triangle: Taunt",

		"DPad - Move between tiles to color them\n\n:x: Hold to boost in one direction\n\n:square: Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles to color them\n\n:x: Hold to boost in one direction\n\n:square: Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles to color them\n\n:x: Hold to boost in one direction\n\n:square: Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles to color them\n\n:x: Hold to boost in one direction\n\n:square: Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles to color them\n\n:x: Hold to boost in one direction\n\n:square: Use Powerup\n\n:triangle: Taunt",

		"",
		"DPad - Move between tiles\n\n:square: Attack, Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles\n\n:square: Attack, Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles\n\n:square: Attack, Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles\n\n:square: Attack, Use Powerup\n\n:triangle: Taunt",
		"DPad - Move between tiles\n\n:square: Attack, Use Powerup\n\n:triangle: Taunt",

		// Boss
		"???",

		":square: Attack\n\n:triangle: Taunt",
		":square: Attack\n\n:triangle: Taunt",
		":square: Hold to prime\nRelease to swing\n\n:circle: Block\n\n:triangle: Taunt",

		//Cutscene (no control)
		"",
		":x: Jump\n\n:square: Attack\n\n    Pickup\n:circle: Throw\n        Alt-attack\n\n:triangle: Taunt",
	};

	/// <summary>
	/// Item legend per arena id, in the same 40-row order and token style as Text_Controls. The
	/// crash ball rows list one coloured ball per line, and row 9 (balls_ngin) adds a Purple entry
	/// that the others lack. Row 34 is ???, as in Text_Controls, and row 39 repeats the crate
	/// legend.
	/// </summary>
	public static string[] Text_Items = new string[]{
		// Main hub
		"",
		// Loading screen (no instructions)
		"",

		// Crate Bash
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated\n\n:nitro: - Do not touch!\n\n:powerup: - Break to collect powerups",
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated\n\n:nitro: - Do not touch!\n\n:powerup: - Break to collect powerups",
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated\n\n:nitro: - Do not touch!\n\n:powerup: - Break to collect powerups",
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated\n\n:nitro: - Do not touch!\n\n:powerup: - Break to collect powerups",
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated\n\n:nitro: - Do not touch!\n\n:powerup: - Break to collect powerups",

		// Crash Ball
		"Grey - Normal ball\nRed - Stuns on score\nGreen - Grants a big kick\nBlue - Deals double damage\nOrange - Grants a short kick\nCyan - Splits in two when kicked\nPink - Heals on score\nRainbow - Turns into another special ball on kick",
		"Grey - Normal ball\nRed - Stuns on score\nGreen - Grants a big kick\nBlue - Deals double damage\nOrange - Grants a short kick\nCyan - Splits in two when kicked\nPink - Heals on score\nRainbow - Turns into another special ball on kick",
		"Grey - Normal ball\nRed - Stuns on score\nGreen - Grants a big kick\nBlue - Deals double damage\nOrange - Grants a short kick\nCyan - Splits in two when kicked\nPink - Heals on score\nRainbow - Turns into another special ball on kick\nPurple - Gives a force field on score",
		"Grey - Normal ball\nRed - Stuns on score\nGreen - Grants a big kick\nBlue - Deals double damage\nOrange - Grants a short kick\nCyan - Splits in two when kicked\nPink - Heals on score\nRainbow - Turns into another special ball on kick",

		// Intro 1v1s
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated",
		"Grey - Normal ball\nRed - Stuns on score\nGreen - Grants a big kick\nBlue - Deals double damage\nOrange - Grants a short kick\nCyan - Splits in two when kicked\nPink - Heals on score\nRainbow - Turns into another special ball on kick",
		"Grey - Normal ball\nRed - Stuns on score\nGreen - Grants a big kick\nBlue - Deals double damage\nOrange - Grants a short kick\nCyan - Splits in two when kicked\nPink - Heals on score\nRainbow - Turns into another special ball on kick",
		":powerup: - Break to collect powerups\nHover boots - Faster free movement\nVacuum - attract balloons\ntowards you\nBlack balloons - Random action:\nBursts other players' balloons\nChanges the ring's direction\nChanges all balloons to your color",
		":powerup: - Break to collect powerups\nSpeed boots - Faster movement\nShock wave - Automatic shock wave on attack\nRed mushroom - 2, 3, 5 points\nSilver mushroom - 5 points\nGold mushroom - 10, 15, 20 points",

		"",
		// Polar Panic
		"Bomb - Shoot with :circle:",
		"Bomb - Shoot with :circle:",
		"Bomb - Shoot with :circle:",
		"Bomb - Shoot with :circle:",
		"Bomb - Shoot with :circle:",

		// Boss
		"USE ENEMY ATTACKS\nTO YOUR ADVANTAGE",

		"Speed boots - Faster movement\nRocket - 4 directional rockets\nShock wave - Radial burst of energy\nGood Arrows - Color whole rows of tiles\nEvil Arrows - Wipe clean whole rows of tiles\nRainbow Arrows - Random effect on rows of tiles",
		"Speed boots - Faster movement\nRocket - 1 directional rocket that stuns enemies",
		"Speed boots - Faster movement\nRocket - 1 directional rocket that steals tiles\nGood Arrows - Color whole rows of tiles\nEvil Arrows - Wipe clean whole rows of tiles\nRainbow Arrows - Random effect on rows of tiles\nPadlock - Lock your tiles",
		"Rocket - 2 directional rockets\nShock wave - Radial burst of energy\nGood Arrows - Color whole rows of tiles\nEvil Arrows - Wipe clean whole rows of tiles\nRainbow Arrows - Random effect on rows of tiles",
		"Speed boots - Faster movement\nRocket - 4 directional rockets\nGood Arrows - Color whole rows of tiles\nEvil Arrows - Wipe clean whole rows of tiles\nRainbow Arrows - Random effect on rows of tiles",

		"",
		"Rocket - 4 directional rockets\nShock wave - Radial burst of energy",
		"Rocket - 4 directional rockets\nShock wave - Radial burst of energy",
		"Rocket - 4 directional rockets\nShock wave - Radial burst of energy",
		"Rocket - 4 directional rockets\nShock wave - Radial burst of energy",
		"Rocket - 4 directional rockets\nShock wave - Radial burst of energy",

		// Boss
		"???",

		":powerup: - Break to collect powerups\nSpeed boots - Faster movement\nShock wave - Automatic shock wave on attack",
		":powerup: - Break to collect powerups\nSpeed boots - Faster movement\nShock wave - Automatic shock wave on attack\nNormal mannequin - 1-5 points\nSilver mannequin - 5 points\nGold mannequin - 10 points",
		":powerup: - Break to collect powerups\nSpeed boots - Faster movement\nShock wave - Automatic shock wave on attack",

		"",
		":stone: - Throw or kick\n  at others\n\n:tnt: - Counts down\n       when activated\n\n:nitro: - Do not touch!\n\n:powerup: - Break to collect powerups",
	};
}
