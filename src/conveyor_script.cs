/*
 * Animates a conveyor belt's texture and pushes crate-tagged objects that rest on it. The scroll
 * and the push read the same direction string, which other code can change at run time. Any value
 * other than right, left or up acts as down.
 */
using UnityEngine;

public class conveyor_script : MonoBehaviour {

    public MeshRenderer rend;
    public string direction = "right";
    public float chainSpeed = 0.5f;

    void Start(){
        rend = GetComponent<MeshRenderer>();
    }

    void Update(){
        // The offset comes from absolute level time, not an accumulated sum, so changing
        // chainSpeed mid-level makes the texture jump; for example, 10 s at 0.5 gives 5.5.
        float xTemp = Time.timeSinceLevelLoad * chainSpeed + 0.5f;

        if(direction == "right"){
            rend.material.SetTextureOffset("_MainTex", new Vector2(xTemp, 0));
        }
        else if(direction == "left"){
            rend.material.SetTextureOffset("_MainTex", new Vector2(-xTemp, 0));
        }
        else if(direction == "up"){
            rend.material.SetTextureOffset("_MainTex", new Vector2(0, xTemp));
        }
        else{
            rend.material.SetTextureOffset("_MainTex", new Vector2(0, -xTemp));
        }
    }

    void OnCollisionStay(Collision collisionInfo) {
        
        GameObject otherObj = collisionInfo.gameObject;
        float amount = 0.1f;
        
        if(otherObj.tag == "crate"){
            if(direction == "right"){
                // -Vector3.left is world +X. The 0.1-unit push is applied on every physics step
                // the crate stays in contact and is not scaled by time.
                otherObj.transform.Translate(-Vector3.left * amount, Space.World);
            }
            else if(direction == "left"){
                otherObj.transform.Translate(Vector3.left * amount, Space.World);
            }
            else if(direction == "up"){
                otherObj.transform.Translate(Vector3.forward * amount, Space.World);
            }
            else{
                otherObj.transform.Translate(-Vector3.forward * amount, Space.World);
            }
        }

    }
}
