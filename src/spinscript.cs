/*
 * Every frame, sets "Take 001" to loop at half speed and cross-fades the Animation to it.
 */
using UnityEngine;

public class spinscript : MonoBehaviour
{
    private Animation _animation;

    void Start()
    {
        _animation = GetComponent<Animation>();
    }

    void Update()
    {
        _animation["Take 001"].speed = .5f;
        _animation["Take 001"].wrapMode = WrapMode.Loop;
        _animation.CrossFade("Take 001");
    }
}
