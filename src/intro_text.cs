using UnityEngine;

/// <summary>
/// Fades a UI text in and out through its Gradient and Outline components. Awake zeroes the alpha
/// of both gradient colours and of the outline, and Update changes all three by the same step.
/// Start_Fadeout runs one second after the text is fully opaque and switches the fade to outward.
/// </summary>
public class intro_text : MonoBehaviour {
    
    int mode = 0;


	// Use this for initialization
	void Start () {
        
	}

    void Awake()
    {

        //Set the text to be transparent firstly
        
        Gradient grad = this.GetComponent<Gradient>();
        grad.topColor = new Color(grad.topColor.r, grad.topColor.g, grad.topColor.b, 0);
        grad.bottomColor = new Color(grad.bottomColor.r, grad.bottomColor.g, grad.bottomColor.b, 0);
        var outline = this.GetComponent<UnityEngine.UI.Outline>();
        outline.effectColor = new Color(0, 0, 0, 0);
    
    }

	// Update is called once per frame
	void Update () {
        Gradient grad = this.GetComponent<Gradient>();
        UnityEngine.UI.Outline outline = this.GetComponent<UnityEngine.UI.Outline>();
        
        
        // Mode 0 fades in by 0.005 per frame, about 200 frames to opaque. Mode 1 holds until the
        // Invoke fires. Mode 2 fades out by 0.002 per frame, about 500 frames.
        if (mode == 0)
        {
            Debug.Log(grad.topColor.a);
            // Color alpha is in the 0 to 1 range, so this compares against 1.
            if (grad.topColor.a < 1)
            {
                
                grad.topColor = new Color(grad.topColor.r, grad.topColor.g, grad.topColor.b, grad.topColor.a + 0.005f);
                grad.bottomColor = new Color(grad.bottomColor.r, grad.bottomColor.g, grad.bottomColor.b, grad.bottomColor.a + 0.005f);
                outline.effectColor = new Color(0, 0, 0, outline.effectColor.a + 0.005f);
                Debug.Log("after " + grad.topColor.a);
            }
            else
            {
                // Setting mode 1 before the Invoke stops this else branch from scheduling
                // Start_Fadeout again on later frames.
                mode = 1;
                Invoke("Start_Fadeout", 1.0f);
            }
        }
            
        else if (mode == 2)
        {
            // Only the top gradient alpha is tested; the bottom colour and the outline start at
            // zero and move by the same step, so they stay in line with it.
            if (grad.topColor.a > 0)
            {

                grad.topColor = new Color(grad.topColor.r, grad.topColor.g, grad.topColor.b, grad.topColor.a - 0.002f);
                grad.bottomColor = new Color(grad.bottomColor.r, grad.bottomColor.g, grad.bottomColor.b, grad.bottomColor.a - 0.002f);
                outline.effectColor = new Color(0, 0, 0, outline.effectColor.a - 0.002f);
                Debug.Log("after1 " + grad.topColor.a);
            }
                
        }
	}

    void Start_Fadeout()
    {
        mode = 2;
    }
}
