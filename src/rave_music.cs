/*
 * Plays the arena's music and turns it into a linked chain of evenly spaced beat times that drive
 * the round manager. Start builds the chain from per-arena tables and starts playback, with an
 * intro clip first in arena 5. Update swaps the intro for the main track, loops the track by
 * jumping from an end point back to a return point and realigning next_beat, and switches arena 5
 * to its ending track when the game ends. It calls manager.Beat each time playback passes
 * next_beat. CheckTime gives the position between the previous and next beat.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Node of a doubly linked list of beat times in seconds of playback; next is null on the last node
/// and last is null on the first.
/// </summary>
[System.Serializable]
public class rave_beat
{
    public float time;
    public rave_beat next;
    public rave_beat last;
    public int type;
    
}

public class rave_music : MonoBehaviour
{
    public AudioSource source;
    public AudioClip track;
    public AudioClip intro_track;
    public AudioClip ending_track;
    public float startTimer;
    public int arenaType;
    public rave_beat next_beat;
    public bool starting = true;
    public List<rave_beat> beats;
    /// <summary>
    /// All four tables are indexed by arenaType, so it must lie between 0 and 5.
    /// </summary>
    float[] end_point = { 90.724f, 87.6f, 84.76f, 69.084f, 118.2f, 35.76f };
    float[] return_point = { 32.945f, 35.2f, 0.71f, 7.335f, 30f, 0.0f };
    float[] start_offset = { 1.28f, 0, 0.71f, 0, 0, 0 };
    /// <summary>
    /// Added as the gap in seconds between beats, e.g. arena 1 gives beats at 0, 0.4, 0.8 and so
    /// on.
    /// </summary>
    float[] bpm =  { 0.560f, 0.4f, 0.5f, 0.4f, 0.25f, 0.35f };
    public round_manager_rave manager;
    bool delayStart = false;
    bool switchEnd = false;
    AudioSource aud;
    bool shortDelay = false;

    void Start()
    {
        manager = GameObject.Find("round_manager_rave").GetComponent<round_manager_rave>();
        aud = GetComponent<AudioSource>();
        arenaType = manager.arenaType;
        beats = new List<rave_beat>();
        float curr = start_offset[arenaType];
        rave_beat newBeat;
        int j = 0;
        // Beats continue 10 s past the end point; arena 5 with a 0.35 s gap from 0 yields about
        // 131 beats below 45.76.
        while (curr < end_point[arenaType] + 10)
        {
            newBeat = new rave_beat();
            newBeat.time = curr;
            beats.Add(newBeat);
            curr += bpm[arenaType];
            if(j != 0)
            {
                beats[j - 1].next = beats[j];
                beats[j].last = beats[j - 1];
            }
            j++;
        }
        next_beat = beats[0];
        if (arenaType == 5)
        {
            aud.volume = 0.15f * options_manager.masterVolume * options_manager.musicVolume;
            delayStart = true;
            aud.clip = intro_track;
            aud.Play();
            gamemodes myManager = GameObject.Find("gamemode_manager").GetComponent<gamemodes>();
            // arcActive shortens the intro wait from 11 s to 3 s.
            if (myManager.arcActive)
            {
                shortDelay = true;
            }
        }
        else
        {
            aud.clip = track;
            aud.Play();
        }
    }

    public void ResetBeat()
    {
        next_beat = beats[0];
    }

    void ActualStart()
    {
        aud.clip = track;
        aud.Play();
    }

    void Update()
    {
        if (delayStart)
        {
            if((!shortDelay && source.time > 11) || (shortDelay && source.time > 3))
            {
                aud.Stop();
                ActualStart();
                delayStart = false;
            }
        }
        // No beats fire while the intro is playing.
        if (delayStart)
        {
            return;
        }
        if (source.time > end_point[arenaType] && !manager.gameEnding)
        {
            source.time = return_point[arenaType];
            for(int i = 0; i < beats.Count; i++)
            {
                // The 0.05 s tolerance lets a beat lying right at the return point be the next one
                // to fire.
                if (beats[i].time > return_point[arenaType] - 0.05f)
                {
                    next_beat = beats[i];
                    break;
                }
            }
        }
        if (manager.gameEnding)
        {
            aud.loop = false;
            if (arenaType == 5 && switchEnd == false)
            {
                aud.Stop();
                aud.clip = ending_track;
                aud.Play();
                switchEnd = true;
            }
        }
        // At most one beat advances per frame, and the chain stops on its final node because its
        // next is null.
        if (source.isPlaying && (source.time >= next_beat.time) && next_beat.next != null)
        {
            next_beat = next_beat.next;
            manager.Beat();
        }
    }

    public float CheckTime()
    {
        if(next_beat == null || next_beat.last == null)
        {
            return 0.5f;
        }
        // Fraction of the gap already played, e.g. last 1.6, next 2.0 and playback at 1.9 give 1 -
        // 0.1/0.4 = 0.75; before the first beat it returns 0.5.
        return 1.0f - ((next_beat.time - source.time) / (next_beat.time - next_beat.last.time));
    }

    public void Pause()
    {
    }

    public void UnPause()
    {
    }
}
