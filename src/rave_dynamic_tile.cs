/*
 * A floor tile that lights up in a color chosen by its type and brightens step by step on the
 * music's beats, then resets. Start looks up this tile's entry in the manager's tiles array to get
 * its renderer and index. TriggerTile picks the color, marks the entry active and schedules
 * TileBeat on the upcoming beat times from rave_music. Each TileBeat raises state and brightness
 * until the last one calls StopTile, which clears the entry and restores the idle color.
 * StartTimer makes types 2 and 3 retrigger themselves, and Reset stops that timer.
 */
using UnityEngine;

public class rave_dynamic_tile : MonoBehaviour
{
    public round_manager_rave raveManager;
    rave_music raveMusic;
    public int type = 0;
    int row;
    int col;
    int id;
    MeshRenderer rend;
    /// <summary>
    /// 0 while idle, 1 right after a trigger, then raised by one on each scheduled beat.
    /// </summary>
    public int state = 0;
    Color targetColor;

    void Start()
    {
        raveMusic = GameObject.Find("Main Camera").GetComponent<rave_music>();
        // There is no break, so if the object appears in several entries the last match sets the
        // fields.
        for (int i = 0; i < raveManager.tiles.Length; i++)
        {
            if (raveManager.tiles[i].obj == gameObject)
            {
                row = raveManager.tiles[i].row;
                col = raveManager.tiles[i].col;
                rend = raveManager.tiles[i].renderer;
                type = raveManager.tiles[i].type;
                id = i;
            }
        }
    }

    public void TriggerTile(int typ = 0)
    {
        type = typ;
        // Clears beats still pending from an earlier trigger, so retriggering restarts the fade
        // instead of adding extra steps.
        CancelInvoke("TileBeat");
        // A type outside 0 to 4 keeps the previous targetColor.
        if (type == 0)
        {
            targetColor = Color.green;
        }
        else if (type == 1)
        {
            targetColor = Color.red;
        }
        else if (type == 2)
        {
            targetColor = Color.blue;
        }
        else if (type == 3)
        {
            targetColor = Color.white;
        }
        else if (type == 4)
        {
            targetColor = Color.yellow;
        }
        rend.material.color = targetColor * 0.2f;
        raveManager.tiles[id].active = true;
        state = 1;
        // Delays are measured from the current playback time, so each call lands on a beat; this
        // needs at least five linked beats after next_beat, seven with longBeat.
        Invoke("TileBeat", raveMusic.next_beat.time - raveMusic.source.time);
        Invoke("TileBeat", raveMusic.next_beat.next.time - raveMusic.source.time);
        Invoke("TileBeat", raveMusic.next_beat.next.next.time - raveMusic.source.time);
        Invoke("TileBeat", raveMusic.next_beat.next.next.next.time - raveMusic.source.time);
        Invoke("TileBeat", raveMusic.next_beat.next.next.next.next.time - raveMusic.source.time);
        // The number of calls matches the step tables below: five calls take state 2 to 6, seven
        // calls take it 2 to 8, and the last one stops the tile.
        if (raveManager.longBeat)
        {
            Invoke("TileBeat", raveMusic.next_beat.next.next.next.next.next.time - raveMusic.source.time);
            Invoke("TileBeat", raveMusic.next_beat.next.next.next.next.next.next.time - raveMusic.source.time);
        }
        
    }
    void TileBeat()
    {
        state++;
        // longBeat is read on every step, not at trigger time. Normal steps: 0.4, 0.6, 0.8, full,
        // then stop.
        if (raveManager.longBeat)
        {
            if (state == 2)
            {
                rend.material.color = targetColor * 0.16f;
            }
            else if (state == 3)
            {
                rend.material.color = targetColor * 0.33f;
            }
            else if (state == 4)
            {
                rend.material.color = targetColor * 0.5f;
            }
            else if (state == 5)
            {
                rend.material.color = targetColor * 0.66f;
            }
            else if (state == 6)
            {
                rend.material.color = targetColor * 0.83f;
            }
            else if (state == 7)
            {
                rend.material.color = targetColor;
            }
            else if (state == 8)
            {
                StopTile();
            }
        }
        else
        {
            if (state == 2)
            {
                rend.material.color = targetColor * 0.4f;
            }
            else if (state == 3)
            {
                rend.material.color = targetColor * 0.6f;
            }
            else if (state == 4)
            {
                rend.material.color = targetColor * 0.8f;
            }
            else if (state == 5)
            {
                rend.material.color = targetColor;
            }
            else if (state == 6)
            {
                StopTile();
            }
        }
    }
    void StopTile()
    {
        CancelInvoke("TileBeat");
        state = 0;
        // The idle color is white, or black in boss mode.
        if (!raveManager.BossMode)
        {
            rend.material.color = Color.white;
        }
        else
        {
            rend.material.color = Color.black;
        }
        raveManager.tiles[id].active = false;
    }

    public void Reset () {
        // Only the automatic retrigger is cancelled; a fade in progress keeps running.
        CancelInvoke("TimerTrigger");
    }

    void TimerTrigger()
    {
        TriggerTile(type);
    }

    /// <summary>
    /// Type 2 retriggers every second starting after 1 s, type 3 once after 2 s, and other types
    /// schedule nothing.
    /// </summary>
    public void StartTimer (int typ, int r, int c) {
        row = r;
        col = c;
        type = typ;
        if(type == 2)
        {
            InvokeRepeating("TimerTrigger", 1, 1);
        }
        else if (type == 3)
        {
            Invoke("TimerTrigger", 2);
        }
    }
}
