/*
 * Holds fixed tables of uppercase display labels for arcade challenge modifiers, one public static
 * string array per game mode or boss, with no methods of its own. Each of the thirteen standard
 * tables begins with "NONE" at index 0, followed by that mode's modifiers. The eight crystal
 * tables hold exactly five labels each and have no "NONE" entry. The five boss tables have no
 * crystal counterpart. The fields are not readonly, so code elsewhere can replace or edit a table
 * at run time.
 */
using UnityEngine;

// THE FOLLOWING IS INFORMATION FOR ARCADE CHALLENGES MODS
public static class arcade_info {

	// CRATE MODS
	public static string[] modifiers_crate = 
	{
		"NONE",
		"2x CRATES",
		"TNT ONLY",
		"NITRO ONLY",
		"POWERUP ONLY",
		"STONE RAIN",
		"TNT RAIN",
		"NITRO RAIN",
		"LOW GRAVITY",
		"WUMPA WHIPS",
		"SUPER FAST",
		"NITRO PICKUP",
		"NO BLINKING",
		"LONG STUN",
		"MINI SIZE",
		"BIG SIZE"
	};
	/// <summary>
	/// Crystal crate labels, indices 0 to 4 with no "NONE", so index 0 here is already a real
	/// modifier; in modifiers_crate, index 0 is "NONE" and index 15 is "BIG SIZE".
	/// </summary>
	public static string[] modifiers_crate_crystal = 
	{
		"NITRO LAUNCH",
		"NO PICKUP",
		"SLIPPY ICE",
		"PINSTRIPE",
		"LETHAL EXPLOSIONS"
	};
	
	// BALLS MODS
	public static string[] modifiers_balls = 
	{
		"NONE",
		"BIG SIZE",
		"2x KICK RANGE",
		"GREEN ONLY",
		"RED ONLY",
		"CYAN ONLY",
		"ORANGE ONLY",
		"RAINBOW ONLY",
		"SPECIALS ONLY",
		"2x BALLS",
		"4x BALLS",
		"2x BALL SPEED",
		"BIG BALLS"
	};
	/// <summary>
	/// Five balls crystal labels; inserting one before "NO KICK" would move it from index 4 to 5
	/// for anything that reads by position.
	/// </summary>
	public static string[] modifiers_balls_crystal = 
	{
		"CONSTANT BALLS",
		"SHIELD SWITCH",
		"AGGRO N.GIN",
		"SELECTIVE EELS",
		"NO KICK"
	};
	
	// MEDIEVAL MODS
	public static string[] modifiers_medieval = 
	{
		"NONE",
		"BIG SIZE",
		"MINI SIZE",
		"SCORE STEAL",
		"SUPER FAST",
		"LONG STUN",
		"NO BLINKING",
		"2x POWERUPS"
	};
	/// <summary>
	/// Five medieval crystal labels at indices 0 to 4, while the medieval standard list above has
	/// eight entries at indices 0 to 7.
	/// </summary>
	public static string[] modifiers_medieval_crystal = 
	{
		"FAST CLOCK",
		"FLASHING ONLY",
		"QUICK MUSHROOMS",
		"COMBO ONLY",
		"NO BLOCKING"
	};

	
	// BOSS MODS
	public static string[] modifiers_boss_papu = 
	{
		"NONE",
		"2x CRATES",
		"2x FLIPS",
		"2x FLIP WAVES",
		"RANDOM FLIPS",
		"TNT ONLY",
		"BIG SIZE",
		"2x SUMMONS",
		"LONG STUN",
		"FASTER FLIPS",
		"NO MIDDLE"
	};
	
	
	// BOSS MODS
	public static string[] modifiers_boss_oxide = 
	{
		"NONE",
		"MORE ROCKETS",
		"FASTER ROCKETS",
		"FASTER WAVES",
		"2x BALLS",
		"BIG BALLS",
		"2x BALL SPEED",
		"RED ONLY",
		"SPECIALS ONLY",
		"GREEN ONLY"
	};
	
	
	// POLAR MODS
	public static string[] modifiers_polar = 
	{
		"NONE",
		"SUPER FAST",
		"MINI SIZE",
		"BIG SIZE",
		"FAST MASK",
		"LONG STUN",
		"2x BOMBS"
	};
	/// <summary>
	/// Five polar crystal labels; "4-WAY SPLITS" is last, at index 4.
	/// </summary>
	public static string[] modifiers_polar_crystal = 
	{
		"CONSTANT LASER",
		"FAST TILT",
		"FAST MELT",
		"STRONG WIND",
		"4-WAY SPLITS"
	};
	
	
	// BOSS MODS
	public static string[] modifiers_boss_bearminator = 
	{
		"NONE",
		"MINI SIZE",
		"BIG SIZE",
		"2x BEARS",
		"FASTER FIRING",
		"LONG STUN",
		"SUPER FAST",
		"FAST BOSS"
	};
	
	
	// POGO MODS
	public static string[] modifiers_pogo = 
	{
		"NONE",
		"2x POWERUPS",
		"LONG STUN",
		"2x ARROWS",
		"EVIL ARROWS",
		"GOOD ARROWS",
		"RAINBOW ARROWS",
		"SUPER FAST",
		"SCORE STEAL",
		"RANDOM PAINT",
		"2x BOOST",
		"ROCKETS ONLY",
		"SHOES ONLY",
		"RING ONLY"
	};
	/// <summary>
	/// Pogo crystal labels; the standard pogo list above has fourteen entries, at indices 0 to 13.
	/// </summary>
	public static string[] modifiers_pogo_crystal = 
	{
		"SCORE CONTEST",
		"RIPPER ROO NITRO'S",
		"NO PAINT",
		"CONSTANT CLEAR",
		"SOLID BLACKOUTS"
	};
	
	
	// RAVE NITRO MODS
	public static string[] modifiers_rave = 
	{
		"NONE",
		"RAVE MOD 1",
		"RAVE MOD 2",
		"RAVE MOD 3",
		"RAVE MOD 4",
		"RAVE MOD 5",
		"RAVE MOD 6"
	};
	/// <summary>
	/// Five rave crystal labels, no "NONE" entry.
	/// </summary>
	public static string[] modifiers_rave_crystal = 
	{
		"RAVE 1 MOD CRYSTAL",
		"RAVE 2 MOD CRYSTAL",
		"RAVE 3 MOD CRYSTAL",
		"RAVE 4 MOD CRYSTAL",
		"RAVE 5 MOD CRYSTAL"
	};
	
	
	// TANK NITRO MODS
	public static string[] modifiers_tank = 
	{
		"NONE",
		"2x MINES",
		"MINES ONLY",
		"TANK MOD 1",
		"TANK MOD 2",
		"TANK MOD 3",
		"TANK MOD 4"
	};
	/// <summary>
	/// Five tank crystal labels, indices 0 to 4.
	/// </summary>
	public static string[] modifiers_tank_crystal = 
	{
		"TANK 1 MOD CRYSTAL",
		"TANK 2 MOD CRYSTAL",
		"TANK 3 MOD CRYSTAL",
		"TANK 4 MOD CRYSTAL",
		"TANK 5 MOD CRYSTAL"
	};
	
	
	// DASH N. TORO MODS
	public static string[] modifiers_dash = 
	{
		"NONE",
		"2x WUMPA",
		"2x BOOST CAP",
		"2x SPEED CAP",
		"DASH MOD 1",
		"DASH MOD 2",
		"DASH MOD 3"
	};
	/// <summary>
	/// Five dash crystal labels; the standard dash list above has seven.
	/// </summary>
	public static string[] modifiers_dash_crystal = 
	{
		"DASH 1 MOD CRYSTAL",
		"DASH 2 MOD CRYSTAL",
		"DASH 3 MOD CRYSTAL",
		"DASH 4 MOD CRYSTAL",
		"DASH 5 MOD CRYSTAL"
	};
	
	
	// KOMODO MODS
	public static string[] modifiers_boss_komodo = 
	{
		"NONE",
		"KOMODO MOD 1",
		"KOMODO MOD 2",
		"KOMODO MOD 3",
		"KOMODO MOD 4",
		"KOMODO MOD 5",
		"KOMODO MOD 6"
	};
	
	
	// BOSS MODS
	public static string[] modifiers_boss_safe = 
	{
		"NONE",
		"MORE CHAINS",
		"COMBO ONLY",
		"LONG BEAT",
		"LONG CHAINS",
		"REVERSE CHAINS",
		"NO DIAGONALS"
	};
	
}
