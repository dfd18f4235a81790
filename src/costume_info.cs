/*
 * Static text tables for character costumes: a display name, a short description and an unlock
 * condition for up to five costumes per character. The three tables are parallel, indexed
 * [character, costume], with rows in the same order as character_names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

public static class costume_info //Information for the cosmetic suits that characters can wear
{
    /// <summary>
    /// Same twelve names, in the same order, as char_info.name.
    /// </summary>
    public static string[] character_names = {"CRASH", "CORTEX", "COCO", "TINY", "DINGODILE", "BRIO", "NINA", "CRUNCH", "KONG", "RILLA", "VISCOUNT", "ASSISTANT" };
    /// <summary>
    /// A rectangular array needs five entries in every row, so characters with fewer costumes are
    /// padded with empty strings; only rows 0 and 11 fill all five.
    /// </summary>
    public static string[,] name = {
        {"CLASSIC", "MODERN", "CARBON", "FAKE", "EVIL"},
        {"CLASSIC", "MODERN", "NINJA", "", ""},
        {"CLASSIC", "MODERN", "EVIL", "TAWNA", ""},
        {"CLASSIC", "MODERN", "GLADIATOR", "", ""},
        {"CLASSIC", "MODERN", "KOMODO", "", ""},
        {"CLASSIC", "MODERN", "N.GIN", "", ""},
        {"CLASSIC", "MODERN", "N.TRANCE", "", ""},
        {"CLASSIC", "MODERN", "EVIL", "", ""},
        {"CLASSIC", "MODERN", "POLAR", "", ""},
        {"CLASSIC", "MODERN", "CIRCUS", "", ""},
        {"CLASSIC", "MODERN", "GOLD", "PINSTRIPE", ""},
        {"CLASSIC", "MODERN", "FEMALE", "KNIGHT", "DEALER"}
    };

    /// <summary>
    /// Entries line up with name by position, including the empty strings where name is empty.
    /// </summary>
    public static string[,] desc = {
        { "'The Basher'", "Expressive at every turn", "A clone worth having another", "A mystery and a legend", "A visitor from the 10th dimension" },
        { "Ultimate evil mind", "Power crazed", "Tactical science action", "", "" },
        { "Fast and nimble", "The latest fashion", "A visitor from the 10th dimension", "Fights Back", "" },
        { "Never skip leg day", "Respect requires proper attire", "Fight for your life", "", "" },
        { "Here to make toast", "Experienced at frying", "Sssssneaky", "", "" },
        { "Beaker clanker", "The Inventor", "Doomed for doom", "", "" },
        { "Goth legend", "Punk legend", "Hypnotizing charm", "", "" },
        { "The ultimate weapon", "Years of training passed", "Dispenses butter", "", "" },
        { "Old and swole", "New and polished", "After a vacation", "", "" },
        { "The Infamous","The New","The Right Outfit","", "" },
        { "For Outdoors", "The Show Must Go On", "Priceless", "The Speed Champeen", "" },
        { "VER. 1", "VER. 2017 A", "VER. 2017 B", "VER. 3 A", "VER. 2006" }
    };

    /// <summary>
    /// Unlike name and desc, every row fills all five columns, so non-empty unlock text does not
    /// mean the costume exists; name tells that. Columns 0 and 1 read "unlocked by default" on
    /// every row.
    /// </summary>
    public static string[,] desc_unlock = {
        { "unlocked by default", "unlocked by default", "Win a Tourney as Crash", "Beat Normal Arcade as Crash", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Cortex", "Beat Normal Arcade as Cortex", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Coco", "Beat Normal Arcade as Coco", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Tiny", "Beat Normal Arcade as Tiny", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Dingodile", "Beat Normal Arcade as Dingodile", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Brio", "Beat Normal Arcade as Brio", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Nina", "Beat Normal Arcade as Nina", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Crunch", "Beat Normal Arcade as Crunch", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Kong", "Beat Normal Arcade as Kong", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as Rilla", "Beat Normal Arcade as Rilla", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as The Viscount", "Beat Normal Arcade as The Viscount", "Beat level 20 in Endless Arcade" },
        { "unlocked by default", "unlocked by default", "Win a Tourney as The Assistant", "Beat Normal Arcade as The Assistant", "Beat level 20 in Endless Arcade" }
    };
}
