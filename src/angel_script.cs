/*
 * Spawns a rising visual effect that plays a sound, floats 15 units up at 6 units per second,
 * fades out over the last quarter of its climb, then destroys itself. Start sets the target and
 * the fade threshold and gives both renderers their own new materials, which Update then moves
 * toward and fades.
 */
using UnityEngine;

public class angel_script : MonoBehaviour 
{
	public AudioClip altSound;
	
    Vector3 target;
	
	float start_y;
	public MeshRenderer mesh1;
	public SkinnedMeshRenderer mesh2;
	float quarterMark;
	
	// Use this for initialization
	void Start () 
	{
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume*options_manager.sfxVolume*options_manager.masterVolume;

		// Random.Range with int arguments excludes the upper bound, so this is 0 or 1: a 50%
		// chance of playing altSound.
		if (Random.Range(0,2) == 1)
		{
			GetComponent<AudioSource>().clip = altSound;
			GetComponent<AudioSource>().Play();
		}
		target = transform.position;
		target.y += 15;
		
		Material material1 = new Material(mesh1.material);
		mesh1.material = material1;
		
		Material material2 = new Material(mesh2.material);
		mesh2.material = material2;
		
		start_y = transform.position.y;
		// With start_y 0 and target.y 15, quarterMark is 15 - 15/4 = 11.25, so fading covers the
		// last 3.75 units.
		quarterMark = target.y - (target.y - start_y) / 4f;
	}

    // Update is called once per frame
	void Update () 
	{
	    // The object is destroyed on reaching the target height, and also whenever Time.timeScale
	    // is 0.
	    if (transform.position.y < target.y && Time.timeScale > 0f)
		{
			transform.position = Vector3.MoveTowards(transform.position,target,6f*Time.deltaTime);
			// Alpha drops by 0.05 per frame, not per second, so about 20 frames take it from 1 to
			// 0.
			if (transform.position.y > quarterMark)
			{
				mesh1.material.color = new Color(mesh1.material.color.r,mesh1.material.color.g,mesh1.material.color.b,mesh1.material.color.a-0.05f);
				mesh2.material.color = new Color(mesh2.material.color.r,mesh2.material.color.g,mesh2.material.color.b,mesh2.material.color.a-0.05f);
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
