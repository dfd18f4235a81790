/*
 * Slides a UI RectTransform between a resting anchored position and that position plus offset.
 * OnEnable pushes it out to the offset once. Update's forward branch moves it home at speed units
 * per second and, on arrival, enables any menumodel on the same object. AnimIn and AnimOut switch
 * direction. OnDisable puts it back at rest and clears both flags, so the next enable runs the
 * entrance again.
 */
using UnityEngine;
using UnityEngine.UI;

public class anim_menu_rect : MonoBehaviour {
    public bool anim_state;
    public bool anim_reverse_state;
    Vector3 orig_pos;
    RectTransform rect;
    public Vector3 offset;
    public float speed;
    
	// Use this for initialization
    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        if (!anim_state)
        {
            // A zero vector counts as "not yet recorded", so the first enable captures the rest
            // position, and later enables keep it or a value given through Set_Orig.
            if (orig_pos == Vector3.zero)
            {
                orig_pos = rect.anchoredPosition3D;
            }
            rect.anchoredPosition3D += offset;
            anim_state = true;
        }
        
    }

    public void AnimIn()
    {
        anim_state = true;
        anim_reverse_state = false;
    }

   

    public void Set_Orig(Vector3 orig)
    {
        orig_pos = orig;
    }

	// Update is called once per frame
	void Update () {
        if(anim_state)
        {
            rect.anchoredPosition3D = Vector3.MoveTowards(rect.anchoredPosition3D, orig_pos, speed * Time.deltaTime);
            // MoveTowards lands exactly on the target once the remaining distance fits in one
            // step, so this exact comparison does end the slide.
            if(rect.anchoredPosition3D == orig_pos)
            {
                if (GetComponent<menumodel>())
                {
                    GetComponent<menumodel>().enabled = true;
                }
                anim_state = false;
            }
        }

        if (anim_reverse_state)
        {
            rect.anchoredPosition3D = Vector3.MoveTowards(rect.anchoredPosition3D, orig_pos + offset, speed * Time.deltaTime);
            if (rect.anchoredPosition3D == orig_pos)
            {
                anim_reverse_state = false;
            }
        }
    }

    void OnDisable()
    {
        //Make transform reset
        rect.anchoredPosition3D = orig_pos;
        anim_state = false;
        anim_reverse_state = false;
    }

    public void AnimOut()
    {
        anim_state = false;
        anim_reverse_state = true;
    }
}
