/*
 * Runs the main menu. Start makes sure the menu theme plays and dims the music and sound icons for
 * settings that are off. Update watches the back key and keeps the theme stopped while music is
 * off. Buttons load scenes, show the platform's achievement or leaderboard screens when the user
 * is signed in, and toggle the two audio settings, saving at once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScene : MonoBehaviour
{
	private CanvasGroup fadeGroup;
	public Image musicOnImage;
	public Image soundOnImage;

	public AudioManager audioManager;
	public SaveState saveState;

	public GameObject popUp_exitGame;
	public GameObject popUp_leaderboardsError;
	public GameObject popUp_achievementsError;


	void Start ()
	{
		audioManager = FindObjectOfType<AudioManager>();
		saveState = SaveManager.Instance.saveState;
		audioManager.StopCurrentTheme();



		// Starts the menu theme only if its source isn't already playing, so coming back from
		// another scene does not restart it.
		if (!Array.Find(audioManager.sounds, item => item.name == "mainmenutheme").source.isPlaying)
		{
			audioManager.PlayMenuTheme();
		}


		if (!saveState.musicOn)
		{
			// Alpha 0.4 marks a setting as off; the toggles below use 1 for on.
			Color col = musicOnImage.color;
			col.a = 0.4f;
			musicOnImage.color = col;
		}

		if (!saveState.soundEffectsOn)
		{
			Color col = soundOnImage.color;
			col.a = 0.4f;
			soundOnImage.color = col;
		}
	}

	private void Update()
	{
		ExitGame();

		// Checked every frame: with music off, the menu theme is stopped and effects play on.
		if (!saveState.musicOn)
		{
			audioManager.Stop("mainmenutheme");
			return;
		}
	}

	#region Button Events

	public void OnPlayClick()
	{
		SceneManager.LoadScene("Main");
	}

	public void OnShopClick()
	{
		SceneManager.LoadScene("Shop");
	}

	public void OnAboutClick()
	{
		SceneManager.LoadScene("Credits");
	}

	public void BackToMainMenu()
	{
		SceneManager.LoadScene("Menu");
	}

	#endregion

	

	public void LookAtMenu(Transform transformMenu)
	{
		// Rotates the main camera toward the given menu's position; nothing else moves.
		Camera.main.transform.LookAt(transformMenu.position);
	}

	#region Links

	public void GoToFaceBookPage()
	{
		Application.OpenURL("https://www.facebook.com/example-games/");
	}

	public void GoToLinkedIn()
	{
		Application.OpenURL("https://www.linkedin.com/in/example-developer/");
    }

	#endregion

	#region Achievements & Leaderboards

	public void AchievementButton()
	{
		Debug.Log("Achievement windows should pop up!");
		// Without a signed-in local user, the error popup is shown instead of the platform screen.
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			popUp_achievementsError.SetActive(true);
		}
	}
	
	public void LeaderboardsButton()
	{
		Debug.Log("Leaderboard windows should pop up!");
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			popUp_leaderboardsError.SetActive(true);
		}
	}

	#endregion

	#region Misc Functions

	public void ExitGame()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// activeSelf is read before the popup is shown, so the first press opens it and a
			// second press while it is open quits.
			if (popUp_exitGame.activeSelf)
			{
				Application.Quit();
			}

			popUp_exitGame.SetActive(true);
		}
	}

	public void ClosePopUp()
	{
		popUp_exitGame.SetActive(false);
		popUp_achievementsError.SetActive(false);
		popUp_leaderboardsError.SetActive(false);
	}

	#endregion

	#region Music & Sound Effects

	public void MusicOn()
	{
		// Turning music off only flips the flag and dims the icon; Update stops the theme on the
		// next frame. Turning it on restarts the menu theme here.
		if (saveState.musicOn)
		{
			saveState.musicOn = false;
			Color col = musicOnImage.color;
			col.a = 0.4f;
			musicOnImage.color = col;
		}
		else
		{
			saveState.musicOn = true;
			Color col = musicOnImage.color;
			col.a = 1f;
			musicOnImage.color = col;
			audioManager.PlayMenuTheme();
		}
		SaveManager.Instance.Save();
	}

	public void SoundEffectsOn()
	{
		// Only the saved flag and the icon change here; no sound is stopped or started.
		if (saveState.soundEffectsOn)
		{
			saveState.soundEffectsOn = false;
			Color col = soundOnImage.color;
			col.a = 0.4f;
			soundOnImage.color = col;
		}
		else
		{
			saveState.soundEffectsOn = true;
			Color col = soundOnImage.color;
			col.a = 1f;
			soundOnImage.color = col;
		}
		SaveManager.Instance.Save();
	}

	#endregion


}
