/*
 * Shows or hides one of six item display objects, chosen by an integer code from 1 (item_gem) to 6
 * (item_relic_plat). Codes outside 1 to 6 change nothing.
 */
using UnityEngine;

public class adv_item_manager : MonoBehaviour {

	public GameObject item_gem;
	public GameObject item_crystal;
	public GameObject item_medal;
	public GameObject item_relic_sap;
	public GameObject item_relic_gold;
	public GameObject item_relic_plat;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void ActivateItem(int item){
		if(item == 1){item_gem.SetActive(true);}
		else if(item == 2){item_crystal.SetActive(true);}
		else if(item == 3){item_medal.SetActive(true);}
		else if(item == 4){item_relic_sap.SetActive(true);}
		else if(item == 5){item_relic_gold.SetActive(true);}
		else if(item == 6){item_relic_plat.SetActive(true);}
	}
	/// <summary>
	/// Uses the same code-to-object mapping as ActivateItem, so the same code always refers to the
	/// same object.
	/// </summary>
	public void DeactivateItem(int item){
		if(item == 1){item_gem.SetActive(false);}
		else if(item == 2){item_crystal.SetActive(false);}
		else if(item == 3){item_medal.SetActive(false);}
		else if(item == 4){item_relic_sap.SetActive(false);}
		else if(item == 5){item_relic_gold.SetActive(false);}
		else if(item == 6){item_relic_plat.SetActive(false);}
	}
	
}
