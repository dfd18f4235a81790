/*
 * Shows a notification banner that slides down into view, holds, slides back up, then tells its
 * gamemodes manager it is done and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class popup_script : MonoBehaviour 
{
	public Text text_main;
	public Image icon_main;
	public RectTransform rect;
	public gamemodes manager;

	float lifeTimer = 7f;
	float maxLifeTimer = 7f;
	Vector3 target_norm = new Vector3(0f,-75f,0f);
	Vector3 target_up = new Vector3(0f,75f,0f);
	
	void Start()
	{
		rect.anchoredPosition3D = target_up;
	}

	void Update()
	{
		if (lifeTimer > 0)
		{
			lifeTimer -= Time.deltaTime;
			// For length 7: above 6 it slides 150 units at 200 per second, taking 0.75s. From 6
			// down to 1 it is pinned in place. The last second slides it back up.
			if (lifeTimer > maxLifeTimer - 1)
			{
				rect.anchoredPosition3D = Vector3.MoveTowards(rect.anchoredPosition3D,target_norm,200f*Time.deltaTime);
			}
			else if (lifeTimer <= maxLifeTimer - 1 && lifeTimer > 1)
			{
				rect.anchoredPosition3D = target_norm;
			}
			else
			{
				rect.anchoredPosition3D = Vector3.MoveTowards(rect.anchoredPosition3D,target_up,200f*Time.deltaTime);
			}
			if (lifeTimer <= 0)
			{
				PopOut();
			}
		}
		// The banner is also dismissed at once whenever scene build index 1 is active.
		if (SceneManager.GetActiveScene().buildIndex == 1)
		{
			PopOut();
		}
	}
	
	void PopOut()
	{
		manager.Done_PopUp();
		Destroy(gameObject);
	}

	public void Setup(string main_text, Sprite icon, float length)
	{
		text_main.text = main_text;
		icon_main.sprite = icon;
		icon_main.gameObject.GetComponent<Canvas>().overrideSorting = true;
		// Both timers take the length so the phase thresholds follow it. Until Setup runs, the
		// default is 7.
		lifeTimer = length;
		maxLifeTimer = length;
	}
}
