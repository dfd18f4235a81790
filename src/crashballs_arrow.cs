/*
 * Plays the arrow textures once in order, one every 0.1 seconds, each time Trigger_Launch is
 * called, then comes back to rest on the first texture.
 */
using System.Collections.Generic; //For using Lists
using UnityEngine;
using UnityEngine.UI;

public class crashballs_arrow : MonoBehaviour {
    
    public Texture[] arrow_tex;
    private int tex_id;

    // Use this for initialization
    void Start () {
        tex_id = 0;
        GetComponent<MeshRenderer>().material.mainTexture = arrow_tex[tex_id];
    }

    public void Trigger_Launch()
    {
        // Calling Start puts the first texture back, and cancelling before re-invoking keeps a
        // relaunch from running two loops at once.
        Start();

        CancelInvoke("Launch_Loop");
        InvokeRepeating("Launch_Loop", 0.1f, 0.1f);
    }

    void Launch_Loop()
    {
        tex_id++;

        if (tex_id >= arrow_tex.Length)
        {
            tex_id = 0;
            CancelInvoke("Launch_Loop");
        }

        GetComponent<MeshRenderer>().material.mainTexture = arrow_tex[tex_id];
    }
}
