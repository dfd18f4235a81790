/*
 * Plays an explosion sound and animates a blast that grows, fades and then removes itself. Start
 * scales the volume by the option settings, plays one of the two clips, caches the renderers and
 * collider that Update uses, and, unless the explosion is life-based, schedules Destroyer. In
 * normal mode Update widens the object on x and z and lifts the smoke. A quarter of the way to
 * maxSize it swaps the smoke sprites and hides the sparks. Halfway it fades the mesh, smoke, light
 * and gib tint. A life-based explosion only counts down lifeTimer and grows and fades the main
 * smoke.
 */
using UnityEngine;

public class explosion_script : MonoBehaviour {
	public bool IsReference;
	public float maxSize;
	private float origSize;
	private float halfSize;
	public AudioClip snd1;
	public AudioClip snd2;
	public GameObject smoke;
	public Sprite alt_smoke;
	public GameObject smoke1;
	public Sprite alt_smoke1;
	public GameObject gibs;
	public GameObject[] sparks;
	public Light light;
	MeshRenderer mesh;
	SpriteRenderer spr;
	SpriteRenderer spr1;
	ParticleSystemRenderer parts;
	SphereCollider col;
	public bool isLifeBased;
	public float lifeTimer;

	void Start () {
		AudioSource aud = GetComponent<AudioSource>();
		aud.volume = ((aud.volume * options_manager.sfxVolume) * options_manager.masterVolume);
		origSize = transform.localScale.x;
		// The thresholds in Update depend on this; for example, origSize 1 and maxSize 5 give
		// halfSize 2, so sprites swap at scale 2 and fading starts at scale 3.
		halfSize = (maxSize - origSize)/2;
		if(snd1) {
			if(snd2) {
				// When both clips are set, each has about an even chance of being picked.
				if(Random.value > 0.5) {
					aud.clip = snd1;
				} else {
					aud.clip = snd2;
				}
				aud.Play();
			} else {
				aud.clip = snd1;
				aud.Play();
			}
		} else if(snd2) {
			aud.clip = snd2;
			aud.Play();
		}
		if(GetComponent<MeshRenderer>()) {
			mesh = GetComponent<MeshRenderer>();
		}
		if(smoke1) {
			spr1 = smoke1.GetComponent<SpriteRenderer>();
		}
		if(smoke) {
			spr = smoke.GetComponent<SpriteRenderer>();
		}
		if(gibs) {
			parts = gibs.GetComponent<ParticleSystemRenderer>();
			// Gives this explosion its own material, so the tint alpha fade in Update changes only
			// these gibs.
			Material mat = new Material(parts.material);
			parts.material = mat;
		}
		if(GetComponent<SphereCollider>()) {
			col = GetComponent<SphereCollider>();
		}
		if(!isLifeBased) {
			if(snd1 || snd2) {
				// Either branch above has already assigned a clip, so the object lives exactly as
				// long as the sound.
				Invoke("Destroyer", GetComponent<AudioSource>().clip.length);
			} else {
				Invoke("Destroyer", 0.5f);
			}
		}
	}
	
	void Update () {
		if(isLifeBased) {
			lifeTimer -= Time.deltaTime;
			if(lifeTimer <= 0) {
				Destroy (gameObject);
			}
			if(Time.timeScale > 0) {
				if(smoke) {
					smoke.transform.localScale = new Vector3(smoke.transform.localScale.x + 3* Time.deltaTime, smoke.transform.localScale.y + 3* Time.deltaTime, smoke.transform.localScale.z + 3* Time.deltaTime);
					// Main smoke grows 3 units per second and starts fading at scale 1.25, then is
					// hidden at 2.
					if(smoke.transform.localScale.x >= 2) {smoke.SetActive(false);}
					if(smoke.transform.localScale.x >= 1.25f) {spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, spr.color.a - 9 * Time.deltaTime);}
				}
			}
			// Life-based explosions skip all of the growth logic below.
			return;
		}
		if(IsReference == false && Time.timeScale > 0) {
			if(transform.localScale.x < maxSize) {
				// Only x and z grow, at 9 units per second, so the blast spreads flat while y
				// stays fixed.
				transform.localScale = new Vector3(transform.localScale.x + 9* Time.deltaTime, transform.localScale.y, transform.localScale.z + 9* Time.deltaTime);
				if(smoke) {smoke.transform.localPosition = new Vector3(smoke.transform.localPosition.x, smoke.transform.localPosition.y + 3 * Time.deltaTime, smoke.transform.localPosition.z);}
				if(smoke1) {smoke1.transform.localPosition = new Vector3(smoke1.transform.localPosition.x, smoke1.transform.localPosition.y + 3 * Time.deltaTime, smoke1.transform.localPosition.z);}
			
				// The early phase, before this threshold, re-enables smoke1 each frame and
				// stretches the sparks.
				if(transform.localScale.x >= origSize + halfSize/2) {
					if(smoke) {spr.sprite = alt_smoke;}
					if(smoke1) {spr1.sprite = alt_smoke1;}
					if(sparks.Length > 0) {
						for (int i=0; i < sparks.Length; i++) {
							sparks[i].SetActive(false);
						}
					}
				} else {
					if(smoke1) {smoke1.SetActive(true);}
					if(sparks.Length > 0) {
						for (int i=0; i < sparks.Length; i++) {
							sparks[i].transform.localScale = new Vector3(sparks[i].transform.localScale.x + 6* Time.deltaTime,sparks[i].transform.localScale.y, sparks[i].transform.localScale.z + 6* Time.deltaTime);
						}
					}
				}
				
				if(transform.localScale.x >= origSize + halfSize) {
					if(mesh) {
						mesh.material.color = new Color(mesh.material.color.r, mesh.material.color.g, mesh.material.color.b, mesh.material.color.a - 9 * Time.deltaTime);
						if(mesh.material.color.a <= 0) {mesh.enabled = false;}
					}
					if(smoke) {spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, spr.color.a - 9 * Time.deltaTime);}
					if(smoke1) {spr1.color = new Color(spr1.color.r, spr1.color.g, spr1.color.b, spr1.color.a - 9 * Time.deltaTime);}
					// The light falls at 30 per second, twice the rate it rose at 15 per second in
					// the early phase.
					if(light) {light.intensity -= 30 * Time.deltaTime;}
					if(gibs) {
						parts.material.SetColor("_TintColor", new Color(parts.material.GetColor("_TintColor").r, parts.material.GetColor("_TintColor").g, parts.material.GetColor("_TintColor").b, parts.material.GetColor("_TintColor").a - 9 * Time.deltaTime));
						if(parts.material.GetColor("_TintColor").a <= 0) {gibs.SetActive(false);}
					}
				} else {
					if(light) {light.intensity += 15 * Time.deltaTime;}
				}
				
			
			} else {
				// Once maxSize is reached, the blast is hidden and its collider turned off, but
				// the object waits for Destroyer.
				if(mesh) {mesh.enabled = false;}
				if(col) {col.enabled = false;}
			}
		}
	}
	
	void Destroyer() {
		Destroy(gameObject);
	}
}
