using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a random character model on the main menu inside a UI slot that slides in and out.
/// Spawn_Model replaces the current child with a crate prefab in its saved costume, then
/// UpdateMaterial adjusts the outlines. Enabling puts the rect at x = -500, and Update slides it to
/// x = 89 at 2200 units per second, then enables any menumodel. AnimOut slides it back and
/// deactivates the object when it arrives.
/// </summary>
public class menu_spawner_main : MonoBehaviour {

    public RectTransform rect;

    bool anim_in;
    public bool anim_out;

    public menu_manager gm_man;

	void Start () {	
	}

    public void Spawn_Model()
    {
        // Only the first child is destroyed. Destroy takes effect at the end of the frame, so the
        // old model still counts as a child until then.
        if(transform.childCount > 0)
        {
            Destroy(transform.GetChild(0).gameObject);
        }

        // The pool takes prefabs_players 0 to 5 plus 7, each in the prefab variant picked by
        // costumes for that index; 6 is never added.
        List<GameObject> random_char_list = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            random_char_list.Add(gm_man.prefabs_players[i].prefab_crate[options_manager.costumes[i]]);
        }

        //Add secret characters to the random list.
        random_char_list.Add(gm_man.prefabs_players[7].prefab_crate[options_manager.costumes[7]]);

        // Indices 10 and 11 join only when unlocked; with both unlocked the pool has 9 entries and
        // rand falls in 0 to 8.
        if(options_manager.secretChar_1_unlocked)
            random_char_list.Add(gm_man.prefabs_players[10].prefab_crate[options_manager.costumes[10]]);

        if (options_manager.secretChar_2_unlocked)
            random_char_list.Add(gm_man.prefabs_players[11].prefab_crate[options_manager.costumes[11]]);

        // The int overload of Random.Range excludes its upper bound, so every pooled entry can be
        // picked.
        int rand = Random.Range(0, random_char_list.Count);
        GameObject obj = (GameObject) Instantiate(random_char_list[rand], transform.position, transform.rotation);
        obj.transform.parent = transform;
        // The model sits 2.01 units above the spawner in local space, with identity local
        // rotation.
        obj.transform.localPosition = new Vector3(0, 2.01f, 0);
        obj.transform.localRotation = Quaternion.identity;
        obj.GetComponent<CharacterController>().stepOffset = 0;
        obj.GetComponent<podium_model>().Menu_Setup(1);

        UpdateMaterial();
        
    }

    public void UpdateMaterial()
    {
        // outlinesMode 1 leaves materials unchanged. Mode 0 sets the _Outline width to zero, and
        // any other mode colours the outline with the selected player's colour.
        if (options_manager.outlinesMode == 1)
        {
            return;
        }

        SkinnedMeshRenderer[] skin_renders;
        // Gathers every active SkinnedMeshRenderer in the scene; the parent check below keeps only
        // those under this spawner.
        skin_renders = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
        Material[] mat = null;
        foreach (SkinnedMeshRenderer smr in skin_renders)
        {
            // Only renderers two levels below this spawner belong to the spawned model; a renderer
            // without that parent chain is skipped.
            if (smr.gameObject.transform.parent != null && smr.gameObject.transform.parent.parent != null && smr.gameObject.transform.parent.parent.gameObject == this.gameObject)
            {
                // Renderer.materials returns this renderer's own material instances; they are
                // edited in the array and assigned back below.
                mat = smr.materials;

                foreach (Material m in mat)
                {
                    if (m.HasProperty("_OutlineColor"))
                    {
                        if (options_manager.outlinesMode == 0)
                        {
                            m.SetFloat("_Outline", 0);
                        }
                        else
                        {
                            GameObject gm = GameObject.Find("menu_manager");
                            if (gm)
                            {
                                m.SetColor("_OutlineColor", options_manager.playerColors[gm.GetComponent<menu_manager>().playerSelected]);
                            }
                        }
                    }
                }
                smr.materials = mat;
            }
        }

        // Unlike the skinned pass, mesh renderers are gathered from this object's own active
        // hierarchy, at any depth.
        MeshRenderer[] mesh_renders = this.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mesh_renders)
        {
            mat = mr.materials;

            foreach (Material m in mat)
            {
                if (m.HasProperty("_OutlineColor"))
                {
                    if (options_manager.outlinesMode == 0)
                    {
                        m.SetFloat("_Outline", 0);
                    }
                    else
                    {
                        GameObject gm = GameObject.Find("menu_manager");
                        m.SetColor("_OutlineColor", options_manager.playerColors[gm.GetComponent<menu_manager>().playerSelected]);
                    }
                }
            }
            mr.materials = mat;
        }
    }

    public void OnEnable()
    {
        // Starts off to the left; the anim_in branch of Update brings the rect to x = 89.
        rect.anchoredPosition3D = new Vector3(-500, -450, 176);
        anim_in = true;
        anim_out = false;
    }

    void OnDisable()
    {
        // Leaves the rect at the in-position with both animations stopped.
        rect.anchoredPosition3D = new Vector3(89, -450, 176);
        anim_in = false;
        anim_out = false;
    }

    /// <summary>
    /// Parks the slot off-screen and deactivates it at once, without the slide. Deactivation then
    /// runs OnDisable, which moves the rect to x = 89 and clears both flags.
    /// </summary>
    public void EnterFixer()
    {
        rect.anchoredPosition3D = new Vector3(-500, -450, 176);
        anim_in = false;
        anim_out = false;
        this.gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {
        if (anim_in)
        {
            Vector3 anim_pos = new Vector3(89, -450, 176);
            rect.anchoredPosition3D = Vector3.MoveTowards(rect.anchoredPosition3D, anim_pos, 2200 * Time.deltaTime);
            // MoveTowards lands exactly on the target, so the exact comparison ends the slide.
            if (rect.anchoredPosition3D == anim_pos)
            {
                if (GetComponent<menumodel>())
                {
                    GetComponent<menumodel>().enabled = true;
                }
                anim_in = false;
            }
        }

        if (anim_out)
        {
            Vector3 anim_pos = new Vector3(-500, -450, 176);
            rect.anchoredPosition3D = Vector3.MoveTowards(rect.anchoredPosition3D, anim_pos, 2200 * Time.deltaTime);
            if (rect.anchoredPosition3D == anim_pos)
            {
                anim_out = false;
                // Deactivating runs OnDisable, which puts the rect back at the in-position for the
                // next enable.
                this.gameObject.SetActive(false);
            }
        }
    }

    public void AnimOut()
    {
        anim_in = false;
        anim_out = true;
    }
}
