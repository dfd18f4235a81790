/*
 * Scrolls the attached renderer's main texture every frame, moving the offset by 0.025 ×
 * scrollSpeed units per second, vertically only or diagonally when scrollMode is set.
 */
using UnityEngine;

public class ashbash_lava : MonoBehaviour {

    public bool scrollMode;
    public float scrollSpeed = 50f;

    void Update(){
        float temp1 = GetComponent<Renderer>().material.mainTextureOffset.y;
        // At the default speed of 50 this adds 1.25 texture units per second.
        float temp2 = temp1 + (0.025f * scrollSpeed * Time.deltaTime);
        if(scrollMode == false){
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, temp2);
        }
        else if(scrollMode == true){
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(temp2, temp2);
        }
    }
}
