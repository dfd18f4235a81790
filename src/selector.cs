/*
 * Moves a selection cursor over character slots. sel indexes spots, and Update eases localPosition
 * toward spots[sel]. Slots 0 to 9 form two rows of five, and slots 10 and 11 are extra slots
 * reached only when their unlock flags are set.
 */
using UnityEngine;

public class selector : MonoBehaviour {
	
	public Vector3[] spots;
	public int sel;
	public GameObject manager;
	public int type;
	public bool isLocal = true;
	// Use this for initialization
	void Start () {
		Randomize();
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = Vector3.Lerp(transform.localPosition,spots[sel],Time.deltaTime*10.00f);
	}
	public void Randomize(){

		int newChar = options_manager.pref_chars[type];

		// A random pick never lands on 4 or 7. It adds 10 and/or 11 when those slots are unlocked.
		int[] indexer = {0,1,2,3,5,6,8,9};

		if(options_manager.secretChar_1_unlocked && options_manager.secretChar_2_unlocked)
		{
			indexer = new int[]{0,1,2,3,5,6,8,9,10,11};
		}
		if(!options_manager.secretChar_1_unlocked && options_manager.secretChar_2_unlocked)
		{
			indexer = new int[]{0,1,2,3,5,6,8,9,11};
		}
		if(options_manager.secretChar_1_unlocked && !options_manager.secretChar_2_unlocked)
		{
			indexer = new int[]{0,1,2,3,5,6,8,9,10};
		}
		
		if(newChar == -1)
			sel = indexer[Random.Range(0, indexer.Length)];
		else
		{
			// Maps a stored preference to a slot index: preference 1 goes to slot 5, and
			// preference 3 goes to slot 8.
			indexer = new int[]{0,5,1,8,9,6,3,2,7,4, 10, 11};
			sel = indexer[newChar];
		}
		transform.localPosition = spots[sel];
	}
	
	public void PrevSel(){
		
		// Stepping back from a row start (0 or 5) enters slot 11 when it is unlocked.
		if(sel == 0 || sel == 5)
		{
			if(options_manager.secretChar_2_unlocked)
			{
				sel = 11;
				return;
			}
		} 

		// From 11, stepping back goes to 10, or to 4 if 10 is locked.
		if(sel == 11)
		{
			if(options_manager.secretChar_1_unlocked)
				sel = 10;
			else
				sel = 4;
		}
		else if(sel == 10)
		{
			sel = 9;
		}
		else
		{
			sel = sel - 1;
			if(sel < 0){
					sel = 9;
			}	
		}
		
	}
	public void NextSel(){

		// Stepping forward from a row end (4 or 9) enters slot 10 when it is unlocked.
		if(sel == 4 || sel == 9)
		{
			if(options_manager.secretChar_1_unlocked)
			{	
				sel = 10;
				return;
			}
		} 
		
		// From 10, stepping forward goes to 11, or to 5 if 11 is locked.
		if(sel == 10)
		{
			if(options_manager.secretChar_2_unlocked)
				sel = 11;
			else
				sel = 5;
		}
		else if(sel == 11)
		{
			sel = 0;
		}
		else
		{
			sel = sel + 1;
			if(sel > 9){
					sel = 0;
			}	
		}
		
	}
	
	public void VerSel(bool mode){
		// Slots 10 and 11 ignore vertical moves.
		if(sel > 9)
			return;

		// Moves between rows by ±5 and wraps within 0 to 9: 3 goes to 8, and 7 goes to 2.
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
}
