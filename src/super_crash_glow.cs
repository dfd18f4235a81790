/*
 * Pulses the alpha of the second material on every child SkinnedMeshRenderer. Timer counts frames,
 * not seconds: 30 down to 0 fades out, then -30 up to 0 fades back in, and the cycle repeats.
 */
using UnityEngine;

public class super_crash_glow : MonoBehaviour 
{
    public int timer;

	// Use this for initialization
	void Start () 
    {
        timer = 30;
	}
	
	// Update is called once per frame
	void Update () 
    {
		if (timer > 0)
	 	{
			timer--;
			// At timer 29 alpha is 1/30, so material alpha is 29/30. At 0 material alpha reaches
			// 0.
			float alpha = (30 - timer) / 30f;
            foreach (SkinnedMeshRenderer skin in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                if (skin.materials[1])
                {
                    skin.materials[1].color = new Color(skin.materials[1].color.r, skin.materials[1].color.g, skin.materials[1].color.b, 1f - alpha);
                }
            }
            
			// Switching to -30 starts the fade-in branch on the next frame.
			if (timer <= 0) { timer = -30; }
	 	}
	 	else if (timer < 0)
    	{
			timer ++;
			// At timer -29 the alpha is 1/30, rising to 1 at timer 0, which then resets to 30.
			float temp = (30 + timer) / 30f;
			float temp2 = 1 * temp;
            foreach (SkinnedMeshRenderer skin in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                if (skin.materials[1])
                {
                    skin.materials[1].color = new Color(skin.materials[1].color.r, skin.materials[1].color.g, skin.materials[1].color.b, temp2);
                }
            }
            
			if (timer >= 0) { timer = 30; }
    	}
	}
}
