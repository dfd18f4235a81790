/*
 * Cycles the mesh's main texture through the texs array forward and then backward, one step every
 * speed seconds, with the interval read once in Start.
 */
using System.Collections.Generic; //For using Lists
using UnityEngine;
using UnityEngine.UI;

public class bho_texloop : MonoBehaviour {

    public Texture[] texs;
    private int tex;
    private bool mode;
    public float speed = 0.1f;

	// Use this for initialization
	void Start ()
    {
        InvokeRepeating("LoopTex", speed, speed);
	}

    /// <summary>
    /// With three textures the indices shown run 1, 2, 1, 0, 1, 2, and so on; mode marks the
    /// backward pass, and each end flips direction without repeating the end frame.
    /// </summary>
    private void LoopTex()
    {
        if (!mode)
        {
            if (tex + 1 == texs.Length)
            {
                mode = true;
                tex = tex - 1;
            }
            else
            {
                tex = tex + 1;
            }
        }
        else
        {
            if (tex - 1 == -1)
            {
                mode = false;
                tex = tex + 1;
            }
            else
            {
                tex = tex - 1;
            }
        }

        GetComponent<MeshRenderer>().material.mainTexture = texs[tex];
    }
}
