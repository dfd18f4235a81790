/*
 * Moves a cursor across ten fixed world positions arranged in two rows of five. Start and
 * Randomize both rebuild the spots and choose a random slot. Update eases the cursor toward the
 * chosen spot. PrevSel, NextSel and VerSel step sel with wrap-around.
 */
using UnityEngine;

public class selector_old : MonoBehaviour {
	
	public Vector3[] spots;
	public int sel;
	public bool isLocal = true;
	void OnGUI()
	{
		
	}
	// Use this for initialization
	void Start () {
		// Start overwrites any spots set in the inspector with these ten positions.
		spots = new Vector3[10];
		spots[0] = new Vector3(4.073f,4.2f,-12.7f);
		spots[1] = new Vector3(1.368f,4.2f,-12.7f);
		spots[2] = new Vector3(-1.332f,4.2f,-12.7f);
		spots[3] = new Vector3(-4.029f,4.2f,-12.7f);
		spots[4] = new Vector3(-6.73f,4.2f,-12.7f);
		spots[5] = new Vector3(6.773f,1.893f,-12.7f);
		spots[6] = new Vector3(4.073f,1.893f,-12.7f);
		spots[7] = new Vector3(1.368f,1.893f,-12.7f);
		spots[8] = new Vector3(-1.332f,1.893f,-12.7f);
		spots[9] = new Vector3(-4.029f,1.893f,-12.7f);
		// The int overload of Random.Range excludes 10, so sel is 0 to 9.
		sel = Random.Range(0,spots.Length);
		transform.position = spots[sel];
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame covers a deltaTime×10 share of the remaining distance, about one sixth per
		// frame at 60 fps.
		transform.position = Vector3.Lerp(transform.position,spots[sel],Time.deltaTime*10.00f);
	}
	public void Randomize(){
		spots = new Vector3[10];
		spots[0] = new Vector3(4.073f,4.2f,-12.7f);
		spots[1] = new Vector3(1.368f,4.2f,-12.7f);
		spots[2] = new Vector3(-1.332f,4.2f,-12.7f);
		spots[3] = new Vector3(-4.029f,4.2f,-12.7f);
		spots[4] = new Vector3(-6.73f,4.2f,-12.7f);
		spots[5] = new Vector3(6.773f,1.893f,-12.7f);
		spots[6] = new Vector3(4.073f,1.893f,-12.7f);
		spots[7] = new Vector3(1.368f,1.893f,-12.7f);
		spots[8] = new Vector3(-1.332f,1.893f,-12.7f);
		spots[9] = new Vector3(-4.029f,1.893f,-12.7f);
		sel = Random.Range(0,10);
		transform.position = spots[sel];
	}
	
	/// <summary>
	/// Wraps from 0 back to the last spot.
	/// </summary>
	public void PrevSel(){
		sel = sel - 1;
		if(sel < 0){
			sel = spots.Length - 1;
		}
		
	}
	public void NextSel(){
		sel = sel + 1;
		if(sel > spots.Length - 1){
			sel = 0; 
		}
		
	}
	
	/// <summary>
	/// false adds 5 and true subtracts 5, wrapping within 0 to 9: 8 goes to 3, and 2 goes to 7.
	/// </summary>
	public void VerSel(bool mode){
		if(mode == false)
		{
			sel = sel + 5;
			if(sel > 9){
				sel = sel - 10;
			}
		}
		else
		{
			sel = sel - 5;
			if(sel < 0){
				sel = sel + 10;
			}
		}
	}
	
	void SyncSel(int old){
		sel = old;
	}
}
