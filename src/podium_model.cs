/*
 * Turns a character model into a menu podium display. Menu_Setup switches off its AI, controller,
 * character controller and shadow. It reads the idle, win and taunt clip names from
 * arena_crate_controller, sets outlines from the options, and starts an endless cycle. In that
 * cycle FadeToIdle and FadeToAnim schedule each other through Invoke, and CancelAnim stops it.
 * When reference is set, Start hides the renderers. Update then shows them again and grows the
 * model from zero to its starting scale.
 */
using UnityEngine;

public class podium_model : MonoBehaviour {

	public bool reference;
	/// <summary>
	/// Becomes true once the grow-in has reached full size, which ends the scaling.
	/// </summary>
	bool mode;
	Vector3 def_scale;
	/// <summary>
	/// Makes the reveal in Update run only on its first frame.
	/// </summary>
	bool start;

	Animation _animation;

	string idleAnim;
	string tauntAnim;
	string winAnim;

	arena_crate_controller cont;
	void Start () {
		def_scale = transform.localScale;
		if(reference)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer rend in renderers)
			{
				rend.enabled = false;
			}
			Projector proj = gameObject.GetComponentInChildren<Projector>();
			if(proj)
			{
				proj.enabled = false;
			}
		}

		_animation = GetComponent<Animation>();
		cont = GetComponent<arena_crate_controller>();
	}
	
	// Update is called once per frame
	void Update () {
		if(reference)
		{
			// On the first frame the model shrinks to zero and its renderers come back on.
			// Renderers tagged SpinEffect stay hidden.
			if(!start)
			{
				transform.localScale = Vector3.zero;
				start = true;
				Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
				foreach(Renderer rend in renderers)
				{
					if(rend.gameObject.tag != "SpinEffect")
						rend.enabled = true;
				}
				Projector proj = gameObject.GetComponentInChildren<Projector>();
				if(proj)
				{
					proj.enabled = true;
				}
			}
			if(mode == false)
			{
				if(transform.localScale.y < def_scale.y)
				{
					// Grows by def_scale.y every 0.35 s, so it reaches full size in about 0.35 s.
					// With def_scale.y of 2 that is about 5.7 units per second. The y value is
					// used on all three axes, so the result is uniform.
					float setValue = Mathf.Clamp(transform.localScale.y + (def_scale.y / 0.35f)* Time.deltaTime, 0, def_scale.y);
					transform.localScale = new Vector3(setValue, setValue, setValue);
				}
				else
					mode = true;
			}
		}

	}

	public void CancelAnim()
	{
		CancelInvoke("FadeToIdle");
		CancelInvoke ("FadeToAnim");
	}

	private void FadeToAnim()
	{
		// Random.Range with ints excludes the maximum, so this is a 50/50 choice between taunt and
		// win.
		if(Random.Range(0, 2) == 1)
		{
			_animation [tauntAnim].speed = 1.0f;
			_animation.CrossFade (tauntAnim); 
		}
		else
		{
			_animation [winAnim].speed = 0.75f;
			_animation.CrossFade (winAnim); 
		}
		// After 2 s the model falls back to idle, which schedules the next taunt or win.
		Invoke("FadeToIdle", 2f);
	}

	private void FadeToIdle()
	{
		// Next, fallback to Idle
		if (_animation.clip)
		{
			_animation.CrossFade (idleAnim);
			// Idles for a random 3 to 8 s before the next taunt or win, so the two methods keep
			// the cycle going.
			Invoke("FadeToAnim", Random.Range(3f, 8f));
		}
	}
	
	public void Menu_Setup(int player)
	{

		// Menu_Setup fetches its components itself, so it does not depend on Start having run
		// first.
		_animation = GetComponent<Animation>();
		cont = GetComponent<arena_crate_controller>();


		if(_animation.clip)
		{
			
			string _idleAnim = cont.idleAnimation.name;
			idleAnim = _idleAnim;
			winAnim = cont.winAnimation.name;
			tauntAnim = cont.tauntAnimation.name;
			
			_animation[_idleAnim].speed = 0.6f;
		}
		
		GetComponent<arena_crate_ai>().enabled = false;
		cont.enabled = false;

		GetComponent<CharacterController>().stepOffset = 0;
		GetComponent<CharacterController>().enabled = false;

		transform.Find("playershadow").gameObject.SetActive(false);
		transform.localScale = Vector3.one;

		FadeToIdle();

		// Outline mode 1 leaves materials untouched. Mode 0 zeroes _Outline, and any other mode
		// tints the outline in the player's colour.
		if(options_manager.outlinesMode == 1)
			return;

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		Material[] mats;
		
		foreach(SkinnedMeshRenderer mr in meshes)
		{
			// Materials are edited in a local array and written back to the renderer afterwards.
			mats = mr.materials;
			foreach(Material mat in mats)
			{
				if( mat.HasProperty("_OutlineColor") )
				{
					if(options_manager.outlinesMode == 0)
					{
						mat.SetFloat("_Outline", 0);
					}
					else
					{
						mat.SetColor( "_OutlineColor", options_manager.playerColors[player]);
					}
				}
			}
			mr.materials = mats;
		}

		// Applies the same outline handling to non-skinned meshes.
		MeshRenderer[] meshes2 = GetComponentsInChildren<MeshRenderer>();
		
		foreach(MeshRenderer mr in meshes2)
		{
			mats = mr.materials;
			foreach(Material mat in mats)
			{
				if( mat.HasProperty("_OutlineColor") )
				{
					if(options_manager.outlinesMode == 0)
					{
						mat.SetFloat("_Outline", 0);
					}
					else
					{					
						mat.SetColor( "_OutlineColor", options_manager.playerColors[player]);
					}
				}
			}
			mr.materials = mats;
		}
	}
}
