/*
 * Chooses which light and scenery groups are active when the scene starts. Adventure item types 2
 * and 5 swap the normal lights for the extra set. With gfxControl on, a quality level below 2 or a
 * shader level below 50 switches to the lite scenery and lite lights, again using the extra lite
 * set for those item types.
 */
using UnityEngine;

public class light_manager : MonoBehaviour {

	public GameObject lights_norm;
	public GameObject lights_extra;

	private GameObject manager;
    public bool gfxControl;

    public GameObject scenery_norm;
    public GameObject scenery_lite;

    public GameObject lights_norm_lite;
	public GameObject lights_extra_lite;

	// Use this for initialization
	void Start () {

		// The manager may be absent, and each use below checks it first.
		manager = GameObject.Find("gamemode_manager");

        if(manager){
            if(manager.GetComponent<gamemodes>().advActive){
                if(manager.GetComponent<gamemodes>().advItemType == 2 || manager.GetComponent<gamemodes>().advItemType == 5){
                    lights_norm.SetActive(false);
                    lights_extra.SetActive(true);
                }
            }
        }

        if(gfxControl){
            //graphics optimizations (less fancy if low)
            if(QualitySettings.GetQualityLevel() < 2 || SystemInfo.graphicsShaderLevel < 50){
                scenery_norm.SetActive(false);
                scenery_lite.SetActive(true);

                //lights
                lights_norm.SetActive(false);
                lights_extra.SetActive(false);

                lights_norm_lite.SetActive(true);
        
                if(manager){
                    if(manager.GetComponent<gamemodes>().advActive){
                        if(manager.GetComponent<gamemodes>().advItemType == 2 || manager.GetComponent<gamemodes>().advItemType == 5){
                            lights_norm_lite.SetActive(false);
                            lights_extra_lite.SetActive(true);
                        }
                    }
                }
            }
            else{
                scenery_lite.SetActive(false);
                scenery_norm.SetActive(true);
            }
        }
	}
}
