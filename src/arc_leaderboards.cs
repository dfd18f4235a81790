/*
 * Submits an arcade time to a remote leaderboard, then fetches and shows the player's rank on the
 * attached UI Text. Time_Poster starts PostTime, which signs the submission with an MD5 of
 * selected fields plus a key. PostTime then sends it as a GET query and, on success, chains into
 * GetScores; GetScoresPublic fetches a rank on its own. Each step writes status lines such as
 * "SENDING..." to the same Text, so the object must carry one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using System.Security.Cryptography;
using System;


public class arc_leaderboards : MonoBehaviour {

    /// <summary>
    /// Appended to the hashed fields but never put in the query, so only the hash depends on it.
    /// </summary>
    string secretKey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Overwritten in PostTime before each use with a path built from the mode and co-op suffix.
    /// </summary>
    public string addScoreURL = "https://scores.example/leaderboards/add_time_arc_";
    public string highscoreURL = "https://scores.example/leaderboards/get_rank_arc.php?";

    // Use this for initialization
    void Start () {
            
    }

    public void Time_Poster(
        string type,
        string name,
        string time,
        float time_raw,
        int character,
        string level,
        bool coop,
        string name2,
        int character2,
        int costume1,
        int costume2
    ) {
        // Solo runs pass an empty suffix plus blanks and zeros for the second player, so PostTime
        // takes its one-player branches when coop is "".
        if (!coop) {
            StartCoroutine(
                PostTime(
                    type,
                    name,
                    time,
                    time_raw,
                    character,
                    level,
                    "",
                    "",
                    0,
                    costume1,
                    0
                )
            );
        }
        else {
            // Co-op runs pass "_coop", which selects both the submit script name and the mode sent
            // to the rank query.
            StartCoroutine(
                PostTime(
                    type,
                    name,
                    time,
                    time_raw,
                    character,
                    level,
                    "_coop",
                    name2,
                    character2,
                    costume1,
                    costume2
                )
            );
        }
    }

    IEnumerator PostTime(
        string type,
        string name,
        string time,
        float time_raw,
        int charac,
        string level,
        string coop,
        string name2,
        int charac2,
        int cost1,
        int cost2
    ) {
        string character = charac.ToString();
        string character2 = charac2.ToString();

        string hash;

        // Only endurance adds level to the hash, and no variant hashes costumes or second-player
        // fields. The float time_raw becomes text through concatenation, the same way it is
        // written into the query.
        if (type != "endurance") {
            hash = Md5Sum(
            WWW.EscapeURL(name) +
            time +
            time_raw +
            character +
            secretKey
            );
        }
        else {
            hash = Md5Sum(
            WWW.EscapeURL(name) +
            time +
            time_raw +
            character +
            level +
            secretKey
            );
        }
        
        GetComponent<Text>().text = "SENDING...";
        // The mode and suffix are appended to the base path, followed by ".php?", before the query
        // fields.
        addScoreURL = "https://scores.example/leaderboards/add_time_arc_" + type + coop + ".php?";
        string post_url;
        if (type != "endurance") {
            if (coop == "") {
                // Names are URL-escaped; time, time_raw and the numeric ids are inserted as they
                // are.
                post_url = addScoreURL +
                "name=" + WWW.EscapeURL(name) +
                "&time=" + time +
                "&time_raw=" + time_raw +
                "&character=" + character +
                "&costume1=" + cost1 +
                "&hash=" + hash;
            }
            else {
                post_url = addScoreURL +
                "name=" + WWW.EscapeURL(name) +
                "&time=" + time +
                "&time_raw=" + time_raw +
                "&character=" + character +
                "&name2=" + WWW.EscapeURL(name2) +
                "&character2=" + character2 +
                "&costume1=" + cost1 +
                "&costume2=" + cost2 +
                "&hash=" + hash;
            }
        }
        else {
            if (coop == "") {
                post_url = addScoreURL +
                "name=" + WWW.EscapeURL(name) +
                "&time=" + time +
                "&time_raw=" + time_raw +
                "&character=" + character +
                "&level=" + level +
                "&costume1=" + cost1 +
                "&hash=" + hash;
            }
            else {
                post_url = addScoreURL +
                "name=" + WWW.EscapeURL(name) +
                "&time=" + time +
                "&time_raw=" + time_raw +
                "&character=" + character +
                "&level=" + level +
                "&name2=" + WWW.EscapeURL(name2) +
                "&character2=" + character2 +
                "&costume1=" + cost1 +
                "&costume2=" + cost2 +
                "&hash=" + hash;
            }
        }

        // WWW with no form data issues a GET, and yielding it suspends this coroutine until the
        // request finishes.
        WWW hs_post = new WWW(post_url);
        yield return hs_post;

        if (hs_post.error != null) {
            GetComponent<Text>().text = "COULD NOT SEND TIME!";
            print("Error sending time: " + hs_post.error);
        }
        else {
            GetComponent<Text>().text = "GETTING RANK...";
            print("Time sent.");
            // The rank lookup runs only after a successful submit, using the same mode and suffix.
            StartCoroutine(GetScores(type, name, coop));
        }
    }

    public void GetScoresPublic(string type, string name, string coop)
    {
        // Stopping first cancels any submit or lookup still running here, so an earlier request
        // cannot overwrite this one's result.
        StopScores();
        StartCoroutine(GetScores(type, name, coop));
    }

    public void StopScores()
    {
        // Ends every coroutine started by this component, including a pending PostTime.
        StopAllCoroutines();
    }

    IEnumerator GetScores(string type, string name, string coop)
    {
        GetComponent<Text>().text = "GETTING RANK...";
        // The mode value is type plus suffix, for example "endurance_coop".
        string post_url = highscoreURL + "q=" + WWW.EscapeURL(name) + "&mode=" + type + coop;

        print("Checking rank...");
        WWW hs_get = new WWW(post_url);
        yield return hs_get;

        if (hs_get.error != null) {
            GetComponent<Text>().text = "COULD NOT GET RANK.";
            print("Error getting rank: " + hs_get.error);
        }
        else {
            if (hs_get.text != "") {
                // Only the first line of the response is shown as the rank.
                GetComponent<Text>().text = "RANK: #" + hs_get.text.Split('\n')[0];
            }
            else {
                GetComponent<Text>().text = "NOT RANKED.";
            }
            print("Rank downloaded. Raw response: " + hs_get.text);
        }
        
        char[] returned_str = hs_get.text.Split('\n')[0].ToCharArray();
        // A first line of exactly "1" plays the world-record sound, unless no menu_announcer
        // exists or this object is named menu_item_lboard_txt.
        if (returned_str.Length == 1 && returned_str[0] == '1' &&
            FindObjectOfType<menu_announcer>() &&
            gameObject.name != "menu_item_lboard_txt"
        ) {
            FindObjectOfType<menu_announcer>().Sound_World_Record();
        }
        // A first line of six or more characters starting with 'E' replaces the text with "NOT
        // RANKED.".
        if (returned_str.Length >= 6 && returned_str[0] == 'E')
        {
            GetComponent<Text>().text = "NOT RANKED.";
        }
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as lowercase hex; each of the 16 bytes gives two digits,
    /// padded so 0x0A becomes "0a", for 32 characters in all.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
    
    /// <summary>
    /// Uses the same mm:ss,hh formatting as arc_caption's timer; for example, 605.25 gives 10
    /// minutes, 5 seconds and 25 hundredths, which reads "10:05,25".
    /// </summary>
    string TimeToString(float time) {
        string time_to_write;
        float t;
        int minutes, seconds, milliseconds;
        t = time * 100;
        minutes = (int)t / (60 * 100);
        seconds = (int)Mathf.Floor((t / 100) - (minutes * 60));
        milliseconds = (int)Mathf.Floor(t - (seconds * 100) - (minutes * 100 * 60));
        if (minutes <= 9) {
            if (seconds <= 9) {
                if (milliseconds <= 9) {
                    time_to_write = "0" + minutes + ":0" + seconds + ",0" + milliseconds;
                }
                else {
                    time_to_write = "0" + minutes + ":0" + seconds + "," + milliseconds;
                }
            }
            else {
                if (milliseconds <= 9) {
                    time_to_write = "0" + minutes + ":" + seconds + ",0" + milliseconds;
                }
                else {
                    time_to_write = "0" + minutes + ":" + seconds + "," + milliseconds;
                }
            }
        }
        else {
            if (seconds <= 9) {
                if (milliseconds <= 9) {
                    time_to_write = minutes + ":0" + seconds + ",0" + milliseconds;
                }
                else {
                    time_to_write = minutes + ":0" + seconds + "," + milliseconds;
                }
            }
            else {
                if (milliseconds <= 9) {
                    time_to_write = minutes + ":" + seconds + ",0" + milliseconds;
                }
                else {
                    time_to_write = minutes + ":" + seconds + "," + milliseconds;
                }
            }
        }

        return time_to_write;
    }
}
