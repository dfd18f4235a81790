using UnityEngine;

/// <summary>
/// Runs a timed logo intro. Awake sets the AudioSource volume from the option multipliers, starts
/// the clock and schedules the sound half a second later. Between 0.5 and 3 seconds, Update eases
/// the small donut and one text toward identity rotation and unit scale. After 1 second it adds the
/// other text and the big donut. After 2 seconds it slides the signboard to its parent's origin and
/// reveals and grows the stars. Past 3 seconds, if zoomEnabled is set, the whole logo moves toward
/// (0, -100, -850).
/// </summary>
public class intro_logo : MonoBehaviour
{
    public MeshRenderer[] meshes;

    public Transform big_donut;
    public Transform small_donut;
    public Transform[] stars;
    public Transform text_crash;
    public Transform text_bash;
    public Transform sign_live;

    public float timer;
    public bool started = false;

    public bool zoomEnabled = true;

    // Use this for initialization
    void Start ()
    {
    }
	
    void Awake()
    {
        // The base volume of 0.3 is scaled by both options; for example, sfx 0.5 and master 0.8
        // give 0.12.
        this.GetComponent<AudioSource>().volume = 0.3f * options_manager.sfxVolume * options_manager.masterVolume;
        
        started = true;
        Invoke("StartSound", 0.5f);
    }

    void StartSound()
    {
        this.GetComponent<AudioSource>().Play();     
    }

	// Update is called once per frame
    void Update()
    {
        if (started)
        {
            timer += Time.deltaTime;

            // Both bounds are exclusive, so these eases stop updating once timer passes 3 and
            // leave any unfinished value where it is.
            if (timer > 0.5f && timer < 3)
            {
                //ROTATE DONUT
                small_donut.transform.localRotation = Quaternion.RotateTowards(small_donut.transform.localRotation, Quaternion.Euler(0, 0, 0), 1200 * Time.deltaTime);
                //SCALE DONUT
                small_donut.transform.localScale = Vector3.Lerp(small_donut.transform.localScale, Vector3.one, 10 * Time.deltaTime);


                //SCALE TEXT
                text_crash.transform.localScale = Vector3.Lerp(text_crash.transform.localScale, Vector3.one, 10 * Time.deltaTime);


                //MOVE TEXT AND BIG DONUT
                if (timer > 1.0f)
                {
                    // MoveTowards at 20 units per second (1 / 0.05) adds a constant step before
                    // the Lerp, so the scale actually reaches one instead of only approaching it.
                    text_bash.transform.localScale = Vector3.MoveTowards(text_bash.transform.localScale, Vector3.one, 1 / 0.05f * Time.deltaTime);
                    text_bash.transform.localScale = Vector3.Lerp(text_bash.transform.localScale, Vector3.one, 10 * Time.deltaTime);
                    big_donut.transform.localScale = Vector3.Lerp(big_donut.transform.localScale, Vector3.one, 10 * Time.deltaTime);
                    big_donut.transform.localRotation = Quaternion.RotateTowards(big_donut.transform.localRotation, Quaternion.Euler(0, 0, 0), 1200 * Time.deltaTime);
                }

                //MOVE SIGNBOARD
                if (timer > 2.0f)
                {
                    sign_live.transform.localPosition = Vector3.MoveTowards(sign_live.transform.localPosition, Vector3.zero, 1600 * Time.deltaTime);
                    foreach (Transform x in stars)
                    {
                        x.gameObject.SetActive(true);
                        x.transform.localScale = Vector3.Lerp(x.transform.localScale, Vector3.one, 10 * Time.deltaTime);

                    }
                }
            }



            // timer keeps growing after 3, so this move runs every frame until the logo reaches
            // the target.
            if (timer > 3 && zoomEnabled)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0, -100, -850), 4000 * Time.deltaTime);
            }
        }
    }

    void Start_Fadeout()
    {

    }
}
