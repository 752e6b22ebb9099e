/*
 * Pauses and resumes play, and offers music and sound toggles from the pause menu. PressPause only
 * sets the static pausePressed flag; the next Update sees it and calls PauseGame or ResumeGame,
 * which clear it. Static fields outlive scene loads, so both exits reset them along with the time
 * scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour {

	public static bool isPaused = false;
	public static bool pausePressed; 


	public GameObject pauseMenuUI;
	public GameObject pauseButton;

	public AudioManager audioManager;

	public Image musicOnImage;
	public Image soundOnImage;
	public SaveState saveState;

	void Start()
	{
		saveState = SaveManager.Instance.saveState;
		// The pause button is shown at start, hidden by PressPause and shown again by ResumeGame.
		pauseButton.SetActive(true);
		audioManager = FindObjectOfType<AudioManager>();
		if (!saveState.musicOn)
		{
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
		// A press is handled at most once, since both branches clear pausePressed.
		if (pausePressed)
		{
			if (isPaused)
			{
				ResumeGame();
			}
			else
			{
				PauseGame();
			}
		}
	}

	public void PressPause()
	{
		pausePressed = true;
		pauseButton.SetActive(false);
	}

	public void ResumeGame()
	{
		pauseMenuUI.SetActive(false);
		// Slow motion, if still on, goes on at its own scale.
		Time.timeScale = saveState.slowMotionOn ? 0.6f : 1f;
		isPaused = false;
		pausePressed = false;
		pauseButton.SetActive(true);
		audioManager.ReturnThemeVolumeToNormal();
		audioManager.Play("pause_off");
	}

	void PauseGame()
	{
		pauseMenuUI.SetActive(true);
		// A time scale of 0 stops scaled time and any WaitForSeconds, and the theme volume stays
		// lowered until ResumeGame.
		Time.timeScale = 0f;
		isPaused = true;
		pausePressed = false;
		audioManager.ReduceCurrentThemeSound();
		audioManager.Play("pause_on");
	}

	public void GoToMenu()
	{
		SaveManager.Instance.Save();
		pausePressed = false;
		isPaused = false;
		Time.timeScale = 1f;
		SceneManager.LoadScene("Menu");


	}
	public void QuitGame()
	{
		SaveManager.Instance.Save();
		Time.timeScale = 1f;
		isPaused = false;
		pausePressed = false;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	#region Music & Sound Effects
	public void MusicOn()
	{
		if (saveState.musicOn)
		{
			saveState.musicOn = false;
			Color col = musicOnImage.color;
			col.a = 0.4f;
			musicOnImage.color = col;
			// Music off stops the current theme at once; turning it on starts a random theme.
			audioManager.StopCurrentTheme();
		}
		else
		{
			saveState.musicOn = true;
			Color col = musicOnImage.color;
			col.a = 1f;
			musicOnImage.color = col;

			if (saveState.musicOn)
			{
				audioManager.PlayRandomTheme();
			}
		}
		SaveManager.Instance.Save();
	}

	public void SoundEffectsOn()
	{
		if (saveState.soundEffectsOn)
		{
			saveState.soundEffectsOn = false;
			Color col = soundOnImage.color;
			col.a = 0.4f;
			soundOnImage.color = col;
			// StopAllSounds runs first, then a random theme is started again when music is on.
			audioManager.StopAllSounds();

			if (saveState.musicOn)
			{
				audioManager.PlayRandomTheme();
			}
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
