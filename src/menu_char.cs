using UnityEngine;

/// <summary>
/// Plays one of three clips on the legacy Animation component, chosen by the state string. "idle"
/// plays at half speed, "win" at 0.4 speed, and any other value, including a misspelt one, plays
/// the dead clip at half speed.
/// </summary>
public class menu_char : MonoBehaviour {
	public AnimationClip idleAnimation;
    public AnimationClip winAnimation;
    public AnimationClip deadAnimation;
    Animation _animation;
    public string state = "idle";
    

    void Start()
    {
        _animation = GetComponent<Animation>();
    
    }

	// Update is called once per frame
	void Update () 
    {
        if (state == "idle")
        {
            _animation.clip = idleAnimation;
            _animation[idleAnimation.name].speed = 0.5f;
            // The clip, speed and cross-fade are set again every frame, so a change to state takes
            // effect on the next Update.
            _animation.CrossFade(idleAnimation.name);
        }
        else if (state == "win")
        {
            _animation.clip = winAnimation;
            _animation[winAnimation.name].speed = 0.4f;
            _animation.CrossFade(winAnimation.name);
        }
        else
        {
            _animation.clip = deadAnimation;
            _animation[deadAnimation.name].speed = 0.5f;
            _animation.CrossFade(deadAnimation.name);
        }
    }
}
