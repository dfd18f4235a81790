/*
 * Shows the round-trip ping to the first network connection in a GUIText. The text is refreshed
 * every updateInterval seconds and colored by latency, and the object switches itself off in local
 * matches.
 */
using UnityEngine;

public class ping_display : MonoBehaviour {

     /// <summary>
     /// Seconds between refreshes of the ping text.
     /// </summary>
     public float updateInterval = 0.5f;
 
     private float accum   = 0;
     private int   frames  = 0;
     private float timeleft;
 
     void Start()
     {
         
        GameObject game_manager = GameObject.Find("game_manager");
        // Needs a game_manager object with round_behaviour. In a local match the object is
        // deactivated, but the rest of Start still runs.
        if (game_manager.GetComponent<round_behaviour>().isLocal) {
            gameObject.SetActive(false);
        }
         if (!GetComponent<GUIText>())
         {
             Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
             enabled = false;
             return;
         }
 
         timeleft = updateInterval;  
     }
 
     void Update()
     {
         timeleft -= Time.deltaTime;
         accum += Time.timeScale/Time.deltaTime;
         ++frames;
         
         // Interval ended - update GUI text and start new interval
         if( timeleft <= 0.0 && Network.connections.Length > 0 )
         {
             // The countdown is reset only while a connection exists. With none, timeleft keeps
             // falling, and the text updates on the first frame a connection appears.
             int showNum;
             showNum = Network.GetLastPing(Network.connections[0]);
             string format = "Ping: "+showNum+" ms";
             GetComponent<GUIText>().text = format; 

             // Thresholds in milliseconds: above 300 is red, above 100 yellow, otherwise green, so
             // 150 shows yellow.
             if (showNum > 300) {
                 GetComponent<GUIText>().material.color = Color.red;
             } else if (showNum > 100) {
                 GetComponent<GUIText>().material.color = Color.yellow;
             } else {
                 GetComponent<GUIText>().material.color = Color.green;
             }
             timeleft = updateInterval;
             accum = 0.0F;
             frames = 0;
         }

     }
}
