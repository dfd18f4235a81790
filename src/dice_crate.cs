using UnityEngine;
using System.Collections.Generic;

/*
  function: starts game
  change: nothing
*/
public class dice_crate : MonoBehaviour
{
	public Texture[] dice_tex;
	public int tex_id = 0;
	public MeshRenderer rend = null;

	// Use this for initialization
	/*
  function: starts the game
  change: nothing
*/
	void Start ()
	{
		// Faces change every 0.1 seconds for as long as the object lives.
		InvokeRepeating("NextTex", 0.1f, 0.1f);
	}
	
	/*
  function: game updates check
  change: nothing
*/
	void Update ()
	{
	
	}
	
	/*
  function: nothing
  change: next texture
*/
	void NextTex()
	{
		List<int> valid = new List<int>();
		for (int i = 0; i < dice_tex.Length; ++i) {
			valid.Add(i);
		}
		// The current face is removed so the next face always differs from it; with only one
		// texture the list is empty and Random.Range(0, 0) returns 0, which throws.
		valid.Remove(tex_id);

		tex_id = valid[Random.Range(0, valid.Count)];
		rend.material.mainTexture = dice_tex[tex_id];
	}
}
