using UnityEngine;

public class wr_manager : MonoBehaviour {
    public GameObject playerObject;
    public Transform[] cam_placements;
    public bool adv_sel_active;
    public int selected_arena;
    public int adv_selection;
    public int team_selection;

    public void Call_Trigger(int id) {
    }

    public void LockedDoor(int door) {
    }

    public void End_Trigger(int id) {
    }
}
