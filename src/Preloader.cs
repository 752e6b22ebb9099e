/*
 * Shows a splash, then loads Menu, driving a CanvasGroup's alpha from Time.time since start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Preloader : MonoBehaviour
{
	private CanvasGroup fadeGroup;
	private float loadTime;
	private float minimumLogoTime = 3.0f;

	void Start ()
	{
		fadeGroup = FindObjectOfType<CanvasGroup>();
		fadeGroup.alpha = 1;

		if (Time.time < minimumLogoTime)
		{
			loadTime = minimumLogoTime;
		}
		else
		{
			loadTime = Time.time;
		}
	}
	
	void Update ()
	{
		if (Time.time < minimumLogoTime)
		{
			// Alpha is 1 - t here: 0.5 at half a second and 0 at one second.
			fadeGroup.alpha = 1 - Time.time;
		}

		if (Time.time > minimumLogoTime && loadTime != 0)
		{
			// After three seconds alpha rises as t - 3; at four seconds it reaches 1 and Menu
			// loads.
			fadeGroup.alpha = Time.time - minimumLogoTime;

			if (fadeGroup.alpha >= 1)
			{
				SceneManager.LoadScene("Menu");
			}
		}
	}
}
