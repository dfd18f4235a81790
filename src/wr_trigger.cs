/*
 * Reports player contact with this trigger to wr_manager by trigger_ID. Ordinary triggers call
 * Call_Trigger on entry, and for IDs 12 and above also End_Trigger on exit. Solid doors report
 * only through LockedDoor.
 */
using UnityEngine;

public class wr_trigger : MonoBehaviour {

    public int trigger_ID;
    public wr_manager man;
    public MeshRenderer button_material;
    public bool isSolidDoor;

	// Use this for initialization
	void Start () {
        if(GetComponent<AudioSource>())
        {
            // Volume is master times effects volume, scaled to a quarter.
            GetComponent<AudioSource>().volume = options_manager.masterVolume * options_manager.sfxVolume * 0.25f;
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (!isSolidDoor)
            {
                man.Call_Trigger(trigger_ID);
                if(trigger_ID >= 6 && trigger_ID <= 11)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            else
            {
                // IDs 6 to 11 become door indices 0 to 5, e.g. 8 gives 2.
                if(trigger_ID >= 6 && trigger_ID <= 11)
                {
                    if(col.GetComponent<Collider>().tag == "Player")
                    man.LockedDoor(trigger_ID-6);
                }
            }
        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            if (!isSolidDoor && trigger_ID >= 12)
            {
                man.End_Trigger(trigger_ID);
            }
        }

    }
}
