/*
 * Gives each feather its own copy of its material and tints it by id; ids 1 to 4 pick a colour and
 * any other id keeps the copied colour.
 */
using UnityEngine;

public class aku_feather : MonoBehaviour {

	public int id;

	// Use this for initialization
	void Start () {

		Material newMat = new Material(GetComponent<Renderer>().material);
		GetComponent<Renderer>().material = newMat;

		if (id == 1) {
			GetComponent<Renderer> ().material.color = Color.blue;
		} else if (id == 2) {
			GetComponent<Renderer> ().material.color = new Color(1f, .5f, .92f);
		} else if (id == 3) {
			GetComponent<Renderer> ().material.color = Color.red;
		} else if (id == 4) {
			GetComponent<Renderer> ().material.color = Color.yellow;
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
